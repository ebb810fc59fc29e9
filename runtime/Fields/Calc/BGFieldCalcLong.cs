/*
 * Calculated field whose formulas yield long. Computing, storage and config all come from
 * BGFieldCalcA, and the descriptor registers it as calcLong.
 */
namespace BansheeGz.BGDatabase
{
    /// <summary>Calculated 64-bit integers</summary>
    [FieldDescriptor(Name = "calcLong", Folder = "Calculated", ManagerType = "BansheeGz.BGDatabase.Editor.BGFieldManagerCalcLong")]
    public class BGFieldCalcLong : BGFieldCalcA<long>
    {
        public BGFieldCalcLong(BGMetaEntity meta, string name) : base(meta, name)
        {
        }

        public BGFieldCalcLong(BGMetaEntity meta, BGId id, string name) : base(meta, id, name)
        {
        }
    }
}
