/*
 * Texts of the tables list settings popup, grouped in the nested class anl. Each method returns a
 * fixed English string, so every call gives the same text and nothing is cached.
 */
namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>Texts of the tables list settings popup</summary>
    public static class ua
    {
        public static class anl
        {
            public static string K() => "";
            public static string DT() => "Tables";
            public static string DW() => "Tables list";
            public static string Dw() => "Show filter";
            public static string BS() => "View";
            public static string DX() => "Default";
            public static string Dx() => "No name";
            /// <summary>
            /// kZ and Br return the same text, and so do kz and aK, and kw and Pp. Each is a
            /// separate method, so changing one leaves the others as they are.
            /// </summary>
            public static string kZ() => "New view";
            public static string Br() => "New view";
            public static string kz() => "Name";
            public static string ao() => "Delete";
            public static string LA() => "No view is selected";
            /// <summary>
            /// La is the short label, and LB is its longer text about the default view's order.
            /// </summary>
            public static string La() => "Order";
            public static string LB() => "Order of the tables in the default view";
            public static string s() => "";
            public static string hV() => "Select";
            public static string aK() => "Name";
            public static string it() => "Hidden";
            public static string kw() => "Separator";
            public static string Pp() => "Separator";
            public static string u() => "";
            /// <summary>
            /// Labels for acting on the selected tables: select all, deselect, hide, show and
            /// filter.
            /// </summary>
            public static string ie() => "Selected:";
            public static string kX() => "Select all";
            public static string kx() => "Deselect";
            public static string kY() => "Hide";
            public static string ky() => "Show";
            public static string aJ() => "Filter";
            /// <summary>
            /// Messages for a move or selection action that cannot run: nothing is selected, or the
            /// tables are already at the top or the bottom.
            /// </summary>
            public static string kW() => "No tables are selected";
            public static string EA() => "The selected tables are already at the top";
            public static string Ea() => "The selected tables are already at the bottom";
        }
    }
}
