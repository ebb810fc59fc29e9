/*
 * Calculated field whose formulas yield bool. Computing, storage and config all come from
 * BGFieldCalcA, and the descriptor registers it as calcBool under Calculated.
 */
namespace BansheeGz.BGDatabase
{
    /// <summary>Calculated booleans</summary>
    [FieldDescriptor(Name = "calcBool", Folder = "Calculated", ManagerType = "BansheeGz.BGDatabase.Editor.BGFieldManagerCalcBool")]
    public class BGFieldCalcBool : BGFieldCalcA<bool>
    {
        public BGFieldCalcBool(BGMetaEntity meta, string name) : base(meta, name)
        {
        }

        public BGFieldCalcBool(BGMetaEntity meta, BGId id, string name) : base(meta, id, name)
        {
        }
    }
}
