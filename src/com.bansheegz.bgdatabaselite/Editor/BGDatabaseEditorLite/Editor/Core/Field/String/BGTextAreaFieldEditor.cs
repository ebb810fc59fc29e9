/*
 * Draws a scrollable, stretching text area bound to one entity's string field and writes back only
 * when the text changes. The overloads without a scroll reference share one static scroll
 * position, so every caller using them scrolls together; the others keep their own. When a
 * focus-transfer object is given, its Start and End wrap only the text area so that the area can
 * take keyboard focus.
 */
using System;
using BansheeGz.BGDatabase;
using UnityEditor;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
	public static class BGTextAreaFieldEditor
	{
		/// <summary>
		/// Shared by every overload that takes no scroll reference.
		/// </summary>
		private static Vector2 scroll;

		public static void Gui(BGEntityViewContext entityContext, BGEntity entity, BGField<string> field)
		{
			BGTextAreaFieldEditor.Gui(null, entityContext, entity, field, ref BGTextAreaFieldEditor.scroll);
		}

		public static void Gui(BGTableFocusController.TransferFocus focus, BGEntityViewContext entityContext, BGEntity entity, BGField<string> field)
		{
			BGTextAreaFieldEditor.Gui(focus, entityContext, entity, field, ref BGTextAreaFieldEditor.scroll);
		}

		public static void Gui(BGEntityViewContext entityContext, BGEntity entity, BGField<string> field, ref Vector2 scrollPos)
		{
			BGTextAreaFieldEditor.Gui(null, entityContext, entity, field, ref scrollPos);
		}

		public static void Gui(BGTableFocusController.TransferFocus focus, BGEntityViewContext entityContext, BGEntity entity, BGField<string> field, ref Vector2 scrollPos)
		{
			EditorGUILayout.LabelField(entity.Name + "." + field.Name, BGStyle.CellHeader, Array.Empty<GUILayoutOption>());
			string text = field[entity.Index];
			string text2 = BGTextAreaFieldEditor.TextArea(focus, text, new GUIStyle(BGStyle.Editor_textArea)
			{
				stretchHeight = true,
				stretchWidth = true
			}, ref scrollPos, new GUILayoutOption[]
			{
				GUILayout.ExpandHeight(true)
			});
			// Comparing first avoids marking the field as updated on passes with no typing; the
			// updated field id is recorded before the value is set.
			bool flag = string.Equals(text, text2);
			if (!flag)
			{
				entityContext.SetLastUpdatedFieldId(field.Id);
				entity.Set(field, text2);
			}
		}

		public static string TextArea(string value, GUIStyle style, ref Vector2 scrollPos, int height)
		{
			// The int height becomes a fixed layout height for the scroll area.
			return BGTextAreaFieldEditor.TextArea(null, value, style, ref scrollPos, new GUILayoutOption[]
			{
				GUILayout.Height((float)height)
			});
		}

		public static string TextArea(string value, GUIStyle style, ref Vector2 scrollPos, params GUILayoutOption[] options)
		{
			return BGTextAreaFieldEditor.TextArea(null, value, style, ref scrollPos, options);
		}

		public static string TextArea(BGTableFocusController.TransferFocus focus, string value, GUIStyle style, ref Vector2 scrollPos, params GUILayoutOption[] options)
		{
			// BeginScroll is paired with EndScroll below, and the focus calls sit between them, so
			// they wrap only the text area.
			BGScrollView.BeginScroll(false, false, ref scrollPos, null, options);
			if (focus != null)
			{
				focus.Start();
			}
			string result = EditorGUILayout.TextArea(value, style, new GUILayoutOption[]
			{
				GUILayout.ExpandHeight(true)
			});
			if (focus != null)
			{
				focus.End();
			}
			BGScrollView.EndScroll();
			return result;
		}
	}
}
