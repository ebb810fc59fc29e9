/*
 * A closed set of sorter texts held as static instances; the private constructor means only these
 * three exist, and I() returns the stored text.
 */
namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>Texts of the rows table sorter</summary>
    public class BGTxtEditor
    {
        /// <summary>
        /// Takes its text from Warnings.index rather than a literal.
        /// </summary>
        public static readonly BGTxtEditor NameService = new BGTxtEditor(Warnings.index);
        public static readonly BGTxtEditor ErrorNoSortColumnable = new BGTxtEditor("The table can not be sorted by this column");
        public static readonly BGTxtEditor ErrorNoSortColumnActions = new BGTxtEditor("The table can not be sorted by the actions column");

        private readonly string text;

        private BGTxtEditor(string text)
        {
            this.text = text;
        }

        public string I() => text;
    }
}
