/*
 * Shows a calculated object in the popup as its ToString text, or "Empty Value" for null.
 */
using System.Reflection;
using UnityEditor;

namespace BansheeGz.BGDatabase.Editor
{
    [Obfuscation(Exclude = false, ApplyToMembers = true)]
    public class BGFieldManagerCalcObject : BGFieldManagerCalcA<object>
    {
        protected override void ShowValue(object value) => EditorGUILayout.TextField(value == null ? "Empty Value" : value.ToString(), BGStyle.Editor_textField);
    }
}
