/*
 * Calculated field whose formulas yield object. Computing, storage and config all come from
 * BGFieldCalcA, and the descriptor registers it as calcObject.
 */
namespace BansheeGz.BGDatabase
{
    /// <summary>Calculated objects</summary>
    [FieldDescriptor(Name = "calcObject", Folder = "Calculated", ManagerType = "BansheeGz.BGDatabase.Editor.BGFieldManagerCalcObject")]
    public class BGFieldCalcObject : BGFieldCalcA<object>
    {
        public BGFieldCalcObject(BGMetaEntity meta, string name) : base(meta, name)
        {
        }

        public BGFieldCalcObject(BGMetaEntity meta, BGId id, string name) : base(meta, id, name)
        {
        }
    }
}
