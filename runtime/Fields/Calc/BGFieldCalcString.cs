/*
 * Calculated field whose formulas yield string. Computing, storage and config all come from
 * BGFieldCalcA, and the descriptor registers it as calcString.
 */
namespace BansheeGz.BGDatabase
{
    /// <summary>Calculated texts</summary>
    [FieldDescriptor(Name = "calcString", Folder = "Calculated", ManagerType = "BansheeGz.BGDatabase.Editor.BGFieldManagerCalcString")]
    public class BGFieldCalcString : BGFieldCalcA<string>
    {
        public BGFieldCalcString(BGMetaEntity meta, string name) : base(meta, name)
        {
        }

        public BGFieldCalcString(BGMetaEntity meta, BGId id, string name) : base(meta, id, name)
        {
        }
    }
}
