/*
 * Shows a calculated long in the popup as a long field.
 */
using UnityEditor;

namespace BansheeGz.BGDatabase.Editor
{
    public class BGFieldManagerCalcLong : BGFieldManagerCalcA<long>
    {
        protected override void ShowValue(long value) => EditorGUILayout.LongField(value, BGStyle.Editor_textField);
    }
}
