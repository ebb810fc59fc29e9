/*
 * Renders calculated lists as one comma-separated line, used both for the cell and for the popup.
 */
using System.Collections;
using System.Reflection;
using UnityEditor;

namespace BansheeGz.BGDatabase.Editor
{
    [Obfuscation(Exclude = false, ApplyToMembers = true)]
    public class BGFieldManagerCalcList : BGFieldManagerCalcA<IList>
    {
        protected override string GetValueText(BGFieldCalcA<IList> field, IList calculatedValue)
        {
            // Example: items 1, null and 3 give "1, [Null Item], 3"; a null or empty list gives
            // "Empty List".
            if (calculatedValue == null || calculatedValue.Count == 0) return "Empty List";
            var text = "";
            foreach (var item in calculatedValue)
            {
                if (text.Length != 0) text += ", ";
                if (item == null) text += "[Null Item]";
                else text += item.ToString();
            }

            return text;
        }

        /// <summary>
        /// The override never reads its field argument, so null is passed.
        /// </summary>
        protected override void ShowValue(IList value) => EditorGUILayout.TextField(GetValueText(null, value), BGStyle.Editor_textField);
    }
}
