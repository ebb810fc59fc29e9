/*
 * Calculated field whose formulas yield a non-generic IList. All behaviour comes from
 * BGFieldCalcA, and the descriptor registers it as calcList.
 */
namespace BansheeGz.BGDatabase
{
    /// <summary>Calculated lists</summary>
    [FieldDescriptor(Name = "calcList", Folder = "Calculated", ManagerType = "BansheeGz.BGDatabase.Editor.BGFieldManagerCalcList")]
    public class BGFieldCalcList : BGFieldCalcA<System.Collections.IList>
    {
        public BGFieldCalcList(BGMetaEntity meta, string name) : base(meta, name)
        {
        }

        public BGFieldCalcList(BGMetaEntity meta, BGId id, string name) : base(meta, id, name)
        {
        }
    }
}
