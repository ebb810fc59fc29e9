/*
 * Shows a calculated string in the popup with a Copy button that puts the full text on the
 * clipboard; null shows "Empty Value" without the button.
 */
using System.Reflection;
using UnityEditor;

namespace BansheeGz.BGDatabase.Editor
{
    [Obfuscation(Exclude = false, ApplyToMembers = true)]
    public class BGFieldManagerCalcString : BGFieldManagerCalcA<string>
    {
        protected override void ShowValue(string value)
        {
            if (value == null) EditorGUILayout.TextField("Empty Value", BGStyle.Editor_textField);
            else
                BGEditorUtility.Horizontal(() =>
                {
                    EditorGUILayout.TextField(value, BGStyle.Editor_textField);
                    if (BGEditorUtility.Button("Copy", 50)) BGEditorUtility.CopyToClipboard(value);
                });
        }
    }
}
