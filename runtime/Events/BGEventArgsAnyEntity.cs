using System;

namespace BansheeGz.BGDatabase
{
    /// <summary>A row was added, deleted or updated</summary>
    public class BGEventArgsAnyEntity : EventArgs
    {
        public BGEventArgsAnyEntity(BGEntity entity)
        {
            Entity = entity;
        }

        public BGEntity Entity { get; }
    }
}
