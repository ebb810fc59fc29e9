/*
 * Calculated field whose formulas yield float. Computing, storage and config all come from
 * BGFieldCalcA, and the descriptor registers it as calcFloat.
 */
namespace BansheeGz.BGDatabase
{
    /// <summary>Calculated single precision numbers</summary>
    [FieldDescriptor(Name = "calcFloat", Folder = "Calculated", ManagerType = "BansheeGz.BGDatabase.Editor.BGFieldManagerCalcFloat")]
    public class BGFieldCalcFloat : BGFieldCalcA<float>
    {
        public BGFieldCalcFloat(BGMetaEntity meta, string name) : base(meta, name)
        {
        }

        public BGFieldCalcFloat(BGMetaEntity meta, BGId id, string name) : base(meta, id, name)
        {
        }
    }
}
