/*
 * Shows a calculated float in the popup as a float field.
 */
using UnityEditor;

namespace BansheeGz.BGDatabase.Editor
{
    public class BGFieldManagerCalcFloat : BGFieldManagerCalcA<float>
    {
        protected override void ShowValue(float value) => EditorGUILayout.FloatField(value, BGStyle.Editor_textField);
    }
}
