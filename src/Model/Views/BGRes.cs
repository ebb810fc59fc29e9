/*
 * Table view texts held in nested class S.
 */
namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>Texts of the table view</summary>
    public static class BGRes
    {
        public static class S
        {
            public static string AddNew() => "Add new";
            public static string View() => "View";
            public static string AdditionalInfo() => "";
        }
    }
}
