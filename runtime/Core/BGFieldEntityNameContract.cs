/*
 * A string field for row names: its setter runs the table's name check on the row before storing
 * the value, so a clashing name throws and the old name stays. Its string conversions return the
 * value unchanged.
 */
namespace BansheeGz.BGDatabase
{
    /// <summary>The field that holds row names</summary>
    public abstract class BGFieldEntityNameContract : BGField<string>
    {
        protected BGFieldEntityNameContract(BGMetaEntity meta, BGId id, string name) : base(meta, id, name)
        {
        }

        public override string this[int entityIndex]
        {
            get { return base[entityIndex]; }
            set
            {
                Meta.CheckEntityName(Meta[entityIndex], value);
                base[entityIndex] = value;
            }
        }

        protected override string ConvertToString(string value)
        {
            return value;
        }

        protected override string ConvertFromString(string value)
        {
            return value;
        }
    }
}
