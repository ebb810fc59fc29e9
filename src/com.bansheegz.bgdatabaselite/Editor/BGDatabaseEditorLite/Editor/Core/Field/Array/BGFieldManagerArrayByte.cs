/*
 * Edits a byte-array field through a table-cell button and a popup that shows the bytes as Base64
 * text. The button shows the null label for a null or empty array; otherwise it shows the length
 * between the header and tail messages. The popup writes back only when the text has changed and
 * decodes as valid Base64.
 */
using System;
using BansheeGz.BGDatabase;
using UnityEditor;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
	public class BGFieldManagerArrayByte : BGFieldManagerWithButtonA
	{
		private BGScrollView.DefaultScrollView scrollView;
		/// <summary>
		/// Scroll position of the popup text area, kept between GUI passes.
		/// </summary>
		private Vector2 scroll;

		protected override Vector2 PopupSize
		{
			get
			{
				return new Vector2(500f, 500f);
			}
		}

		protected override string GetButtonText(BGField field, BGEntity entity, BGFieldViewContext fieldContext)
		{
			byte[] array = (byte[])field.GetValue(entity.Index);
			// Null and zero-length arrays both count as no value, the same rule HasValue uses for
			// the button style.
			bool flag = array == null || array.Length == 0;
			string result;
			if (flag)
			{
				result = Messages.nullValue;
			}
			else
			{
				result = string.Concat(new string[]
				{
					Messages.arrayByteHeader,
					array.Length.ToString(),
					Messages.arrayByteTail
				});
			}
			return result;
		}

		protected override bool HasValue(BGField field, BGEntity entity)
		{
			byte[] array = (byte[])field.GetValue(entity.Index);
			return array != null && array.Length > 0;
		}

		protected override void PopupGui(BGEntity entity, BGField field)
		{
			EditorGUILayout.LabelField(entity.Name + "." + field.Name + Messages.arrayByteHelpText, BGStyle.CellHeader, Array.Empty<GUILayoutOption>());
			byte[] array = (byte[])field.GetValue(entity.Index);
			// For example, the bytes 1, 2, 3 appear as "AQID".
			string text = ((array == null || array.Length == 0) ? Messages.emptyValue : Convert.ToBase64String(array));
			this.scroll = GUILayout.BeginScrollView(this.scroll, Array.Empty<GUILayoutOption>());
			string text2 = EditorGUILayout.TextArea(text, new GUIStyle(BGStyle.Editor_textArea)
			{
				stretchHeight = true,
				stretchWidth = true
			}, Array.Empty<GUILayoutOption>());
			GUILayout.EndScrollView();
			bool flag = string.Equals(text, text2);
			if (!flag)
			{
				// Text that is not valid Base64 throws and is ignored, so the field keeps its old
				// value while the text is invalid. The last-updated field id is set only after
				// decoding succeeds.
				try
				{
					byte[] array2 = Convert.FromBase64String(text2);
					this.entityContext.SetLastUpdatedFieldId(field.Id);
					field.SetValue(entity.Index, array2);
				}
				catch (Exception)
				{
					//NOP
				}
			}
		}
	}
}
