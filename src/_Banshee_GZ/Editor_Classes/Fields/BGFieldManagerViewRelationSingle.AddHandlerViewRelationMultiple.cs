using System;

namespace BansheeGz.BGDatabase.Editor
{
    public partial class BGFieldManagerViewRelationSingle
    {
        /// <summary>Add handler of the multiple view relation: the same settings (view, order, delete mode) as the single one</summary>
        internal class AddHandlerViewRelationMultiple : AddHandler
        {
            public AddHandlerViewRelationMultiple(Action<BGMetaEntity, string, BGMetaView, bool, BGEntityDeleteRelationMode> runAddRelatedField)
                : base(runAddRelatedField)
            {
            }
        }
    }
}
