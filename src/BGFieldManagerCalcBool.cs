/*
 * Shows a calculated bool value as a toggle in the popup.
 */
using UnityEditor;

namespace BansheeGz.BGDatabase.Editor
{
    public class BGFieldManagerCalcBool : BGFieldManagerCalcA<bool>
    {
        protected override void ShowValue(bool value) => EditorGUILayout.Toggle(value, BGStyle.Editor_toggle);
    }
}
