/*
 * Shows a calculated int in the popup as an int field.
 */
using UnityEditor;

namespace BansheeGz.BGDatabase.Editor
{
    public class BGFieldManagerCalcInt : BGFieldManagerCalcA<int>
    {
        protected override void ShowValue(int value) => EditorGUILayout.IntField(value, BGStyle.Editor_textField);
    }
}
