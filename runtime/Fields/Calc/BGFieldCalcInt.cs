/*
 * Calculated field whose formulas yield int. Computing, storage and config all come from
 * BGFieldCalcA, and the descriptor registers it as calcInt.
 */
namespace BansheeGz.BGDatabase
{
    /// <summary>Calculated 32-bit integers</summary>
    [FieldDescriptor(Name = "calcInt", Folder = "Calculated", ManagerType = "BansheeGz.BGDatabase.Editor.BGFieldManagerCalcInt")]
    public class BGFieldCalcInt : BGFieldCalcA<int>
    {
        public BGFieldCalcInt(BGMetaEntity meta, string name) : base(meta, name)
        {
        }

        public BGFieldCalcInt(BGMetaEntity meta, BGId id, string name) : base(meta, id, name)
        {
        }
    }
}
