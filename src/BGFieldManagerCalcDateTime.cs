/*
 * Calculated DateTime cells use the field's custom format for the cell text when one is set and
 * fall back to the shared DateTime formatting otherwise. The settings popup gains a text field for
 * that format.
 */
using System;
using System.Globalization;
using System.Reflection;
using UnityEditor;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
    [Obfuscation(Exclude = false, ApplyToMembers = true)]
    public class BGFieldManagerCalcDateTime : BGFieldManagerCalcA<DateTime>
    {
        protected override void BeforeSettings(BGFieldCalcA<DateTime> field)
        {
            var dateField = (BGFieldCalcDateTime) field;
            BGEditorUtility.TextField(new GUIContent("Cell format", "Formatting string to be applied. For example: 'dd/MM/yyyy HH:mm:ss'"), dateField.CustomFormat, s => dateField.CustomFormat = s);
        }

        /// <summary>
        /// The popup always uses a fixed invariant-culture pattern, whatever the custom format is.
        /// </summary>
        protected override void ShowValue(DateTime value) => EditorGUILayout.TextField(value.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture), BGStyle.Editor_textField);


        protected override string GetValueText(BGFieldCalcA<DateTime> field, DateTime calculatedValue)
        {
            var fieldCalcDateTime = (BGFieldCalcDateTime) field;

            //custom format
            if (!string.IsNullOrEmpty(fieldCalcDateTime.CustomFormat))
                try
                {
                    // An invalid format throws here; the catch falls through to the default text
                    // instead of failing the cell.
                    return calculatedValue.ToString(fieldCalcDateTime.CustomFormat, CultureInfo.InvariantCulture);
                }
                catch
                {
                    //idle
                }

            return BGFieldDateTime.ValueToString(calculatedValue);
        }
    }
}
