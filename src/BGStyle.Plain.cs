/*
 * Holds glyph texts, icon names and plain GUI styles; each style is made on first access and kept
 * in a static field, so every later call returns the same instance.
 */
using UnityEditor;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
    public partial class BGStyle
    {
        /// <summary>
        /// Single characters drawn on small buttons; only the add glyph is plain ASCII text.
        /// </summary>
        public const string UnicodeAdd = "+";
        public const string UnicodeMenu = "\u2261";
        public const string UnicodeSearch = "\u2315";
        public const string UnicodeWarning = "\u26A0";
        public const string UnicodeTriangleLeft = "\u25C0";
        public const string UnicodeTriangleRight = "\u25B6";

        public const string DatabaseLeftArrow = "ArrowNavigationLeft";
        public const string DatabaseRightArrow = "ArrowNavigationRight";

        private static GUIStyle attentionPositive, labelGray, buttonEdit, buttonInvisible, textFieldLikeLabel, outerBox, textFieldLight,
            landingPageMain, mark, mini, miniButton, miniButtonLeft, miniButtonMid, miniButtonRight, miniPopup;

        public static GUIStyle AttentionPositive => attentionPositive ??= new GUIStyle {normal = {textColor = new Color(0.2f, 0.6f, 0.2f)}};
        public static GUIStyle LabelGray => labelGray ??= new GUIStyle {normal = {textColor = new Color(0.5f, 0.5f, 0.5f)}};
        /// <summary>
        /// A copy of the editor mini button, so changes to it leave the editor style alone.
        /// </summary>
        public static GUIStyle ButtonEdit => buttonEdit ??= new GUIStyle(EditorStyles.miniButton);
        /// <summary>
        /// No copy: this is the editor's own style instance.
        /// </summary>
        public static GUIStyle EditorMiniButton => EditorStyles.miniButton;
        /// <summary>
        /// Each of these is a blank style from Plain; as the instance is shared, a change made by
        /// one caller shows in all.
        /// </summary>
        public static GUIStyle ButtonInvisible => Plain(ref buttonInvisible);
        public static GUIStyle Editor_TextFieldLikeLabel => Plain(ref textFieldLikeLabel);
        public static GUIStyle Editor_outerBox => Plain(ref outerBox);
        public static GUIStyle Editor_textFieldLight => Plain(ref textFieldLight);
        public static GUIStyle Landing_pageMain => Plain(ref landingPageMain);
        public static GUIStyle Mark => Plain(ref mark);
        public static GUIStyle Mini => Plain(ref mini);
        public static GUIStyle MiniButton => Plain(ref miniButton);
        public static GUIStyle MiniButtonLeft => Plain(ref miniButtonLeft);
        public static GUIStyle MiniButtonMid => Plain(ref miniButtonMid);
        public static GUIStyle MiniButtonRight => Plain(ref miniButtonRight);
        public static GUIStyle MiniPopup => Plain(ref miniPopup);

        /// <summary>
        /// Creates the style when the field is null and returns the stored one otherwise.
        /// </summary>
        private static GUIStyle Plain(ref GUIStyle style) => style ??= new GUIStyle();
    }
}
