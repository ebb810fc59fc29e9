/*
 * Gives the texts of the pager, list view and popups through methods on the shared Instance; some
 * return texts from BGMessages and some return empty strings.
 */
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>Texts of the pager, the list view and the popups</summary>
    public class BGStrings
    {
        public const string UNI_EMPTY = "";

        public static readonly BGStrings Instance = new BGStrings();

        /// <summary>
        /// Format text with two placeholders for the lower and upper index bounds.
        /// </summary>
        public string _Tex_Ar_shouldBe_and_ => "Index should be between {0} and {1}";

        /// <summary>
        /// Returns an empty text whatever the style.
        /// </summary>
        public string Arrow(GUIStyle style) => "";
        public string pager_1() => "No data";
        public string Pager2() => "The list is empty";
        public string pager3() => "Rows";
        public string _db_to_() => " - ";
        public string _of_() => " of ";
        public string Pager4() => "Per page";
        public string Go_t() => "Go";
        public string Go2() => "Go to the row with index";
        public string v2g() => "Index (0-";
        public string Ik() => ")";
        /// <summary>
        /// Ok and L both return BGMessages.Ok.
        /// </summary>
        public string Ok() => BGMessages.Ok;
        public string A4u() => BGMessages.Cancel;
        public string W1() => BGMessages.Error;
        public string L() => BGMessages.Ok;
        public string DF1() => "No items";
        public string F1() => "";
        public string F2() => "Nothing is selected";
    }
}
