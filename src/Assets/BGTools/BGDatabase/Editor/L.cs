/*
 * English texts of the conditional filter and its editor window; several names share one value,
 * such as Apply, Clear and Filter, and changing one constant leaves the others as they are.
 */
namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>Texts of the conditional filter and its editor window</summary>
    public static class L
    {
        public const string cC = "None";
        public const string AeC = "Apply";
        public const string AXA = "Clear";
        public const string GrC = "Filter";
        public const string OpE = "Filter";
        public const string WWA = "The filter is not set, please close the window and open it again";
        public const string WAA = "Clear";
        public const string OWQ = "Apply";
        public const string Oef = "Apply and close";
        public const string Cfw = "Delete";
        public const string Gew = "Field";
        public const string GrH = "Select field";
        public const string PIQ = "Operator";
        public const string upq = "Or";
        public const string uRA = "Delete group";
        public const string uRQ = "Add group";
        public const string uSA = "Add condition";
        /// <summary>
        /// Grv ends with a space and DYW is a spaced slash, so numbers can be joined after and
        /// between them.
        /// </summary>
        public const string Grv = "Delta: ";
        public const string DYW = " / ";
        public const string Grw = "";
        /// <summary>
        /// Followed by Gry or Grz, Grx reads "... Delta filter is on" or "... off".
        /// </summary>
        public const string Grx = "Added / changed / removed rows. Delta filter is ";
        public const string Gry = "on";
        public const string Grz = "off";
    }
}
