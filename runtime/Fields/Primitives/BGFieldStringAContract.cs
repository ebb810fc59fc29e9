/*
 * A base for text fields whose value already is its stored text. Both conversions return their
 * input unchanged, so null stays null. The string and text contracts both build on this class.
 */
namespace BansheeGz.BGDatabase
{
    /// <summary>Fields of texts</summary>
    public abstract class BGFieldStringAContract : BGField<string>
    {
        protected BGFieldStringAContract(BGMetaEntity meta, string name) : base(meta, name)
        {
        }

        protected BGFieldStringAContract(BGMetaEntity meta, BGId id, string name) : base(meta, id, name)
        {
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
