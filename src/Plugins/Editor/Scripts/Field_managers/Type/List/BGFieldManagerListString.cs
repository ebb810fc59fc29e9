/*
 * Manager for string lists that delegates element drawing to a private BGFieldManagerString. When
 * that manager's RichText is on, custom GUI is enabled and the button style renders rich text.
 */
using System;
using BansheeGz.BGDatabase;
using UnityEditor;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
    public class BGFieldManagerListString : BGFieldManagerListA<String>
    {
        protected override Boolean UseCustomGui => stringManager.RichText;
        protected override String Show(String value, BGFieldViewContext fieldContext) => stringManager.Show(value, fieldContext);

        protected override GUIStyle GetMyButtonStyle(bool last, bool hasValue)
        {
            var result = base.GetMyButtonStyle(last, hasValue);
            // A copy is made, so richText is set on the new style rather than on the style
            // returned by the base.
            return stringManager.RichText ? new GUIStyle(result) {richText = true} : result;
        }

        private readonly BGFieldManagerString stringManager = new BGFieldManagerString();
    }
}
