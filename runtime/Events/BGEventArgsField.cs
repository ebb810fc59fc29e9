using System;

namespace BansheeGz.BGDatabase
{
    /// <summary>A field's value was changed for a row</summary>
    public class BGEventArgsField : EventArgs
    {
        public BGEventArgsField(BGEntity entity, BGId fieldId)
        {
            Entity = entity;
            FieldId = fieldId;
        }

        public BGEntity Entity { get; }

        public BGId FieldId { get; }
    }
}
