/*
 * Edits a longer string field through a 700x300 popup, opened from a button whose caption is the
 * stored text. A fresh focus-transfer object is created each time the popup opens and is handed to
 * BGTextAreaFieldEditor. When the rich-text preference was on at construction, the button style is
 * copied with rich text enabled.
 */
using System;
using BansheeGz.BGDatabase;
using UnityEditor;
using UnityEngine;
using static BansheeGz.BGDatabase.Editor.BGStyle;

namespace BansheeGz.BGDatabase.Editor
{
    public partial class BGFieldManagerText : BGFieldManagerWithButtonA
    {
		#region private

        private Vector2 scroll;
        private BGTableFocusController.TransferFocus focusControl;
	    private readonly bool richText;
		#endregion

		#region protected
		protected override Vector2 PopupSize => new Vector2(700, 300);
		#endregion


		public BGFieldManagerText()
		{
			OnOpen += (a, b, c) =>focusControl = new BGTableFocusController.TransferFocus(true);
			richText = BGEditorPrefs.RichText;
		}


		protected override void PopupGui(BGEntity entity, BGField field)
		{
			BGTextAreaFieldEditor.Gui(focusControl, entityContext, entity, (BGField<string>) field);
		}

		protected override string GetButtonText(BGField field, BGEntity entity, BGFieldViewContext fieldContext)
		{
			if (field.CustomStringFormatSupported) return BGUtil.ToString(field, entity.Index);

			var typedField = (BGField<string>)field;
			return typedField[entity.Index];
		}

		protected override GUIStyle GetMyButtonStyle(bool last, bool hasValue)
		{
			var orig = base.GetMyButtonStyle(last, hasValue);
			return richText ? new GUIStyle(orig) {richText = true} : orig;
		}

		/// <summary>
		/// Empty and null strings both count as having no value.
		/// </summary>
		protected override bool HasValue(BGField field, BGEntity entity) => !string.IsNullOrEmpty(((BGField<string>)field)[entity.Index]);
	}
}
