/*
 * Opens a popup text-area editor for a string cell when a configured key is held while a control
 * has keyboard focus. Before runs ahead of drawing the cell and, while the key is pressed,
 * switches the mode on and records where the cell's control ids begin. After, on a repaint pass,
 * checks whether the focused control id lies between that first id and the last id issued. If it
 * does, it switches the mode off and opens a popup that edits the field. All state is static and
 * shared across calls.
 */
using System;
using BansheeGz.BGDatabase;
using UnityEditor;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
	public static class BGMultilineStringEditor
	{
		private static bool active;
		private static int firstId;
		private static BGEditorPrefs.KeyConfig config;

		public static bool Active
		{
			get
			{
				return BGMultilineStringEditor.active;
			}
		}

		/// <summary>
		/// Loads the key config on first use; ResetConfig makes the next access reload it. True
		/// only when the setting is enabled and its key is pressed.
		/// </summary>
		private static bool MultiLine
		{
			get
			{
				bool flag = BGMultilineStringEditor.config == null;
				if (flag)
				{
					BGMultilineStringEditor.config = BGEditorPrefs.MultiEditor;
				}
				return BGMultilineStringEditor.config.e && BGMultilineStringEditor.config.IsPressed;
			}
		}

		public static void ResetConfig()
		{
			BGMultilineStringEditor.config = null;
		}

		public static void Before()
		{
			bool flag = BGMultilineStringEditor.active;
			if (!flag)
			{
				// Needs a focused control; when control ids cannot be read, the mode stays off.
				BGMultilineStringEditor.active = (GUIUtility.keyboardControl > 0 && BGMultilineStringEditor.MultiLine);
				bool active = BGMultilineStringEditor.active;
				if (active)
				{
					bool flag2 = !BGLastControlIdProvider.Supported;
					if (flag2)
					{
						BGMultilineStringEditor.active = false;
					}
					else
					{
						// Controls created after this point belong to the cell, so the range
						// starts one past the last issued id.
						BGMultilineStringEditor.firstId = BGLastControlIdProvider.LastControlId + 1;
					}
				}
			}
		}

		public static void After(BGEntityViewContext context, BGField<string> field, BGEntity entity)
		{
			bool flag = !BGMultilineStringEditor.active;
			if (!flag)
			{
				bool flag2 = EditorWindow.focusedWindow != null;
				if (flag2)
				{
					EditorWindow.focusedWindow.Repaint();
				}
				bool flag3 = !BGEditorUtility.EventIsRepaint;
				if (!flag3)
				{
					int lastControlId = BGLastControlIdProvider.LastControlId;
					// Focus outside the range leaves the mode on, so the check repeats on later
					// repaint passes.
					bool flag4 = GUIUtility.keyboardControl < BGMultilineStringEditor.firstId || GUIUtility.keyboardControl > lastControlId;
					if (!flag4)
					{
						BGMultilineStringEditor.active = false;
						Rect lastRect = GUILayoutUtility.GetLastRect();
						Vector2 v = GUIUtility.GUIToScreenPoint(new Vector2(lastRect.xMax, lastRect.yMax));
						Vector2 v2 = v;
						BGTableFocusController.TransferFocus focus = new BGTableFocusController.TransferFocus(true);
						// An unnamed entity is shown by index, e.g. index 3 and field "desc" give
						// "BG Editor: #3.desc"; the popup is anchored at the bottom-right corner
						// of the last drawn rect.
						BGPopup.Popup("BG Editor: " + ((string.IsNullOrEmpty(entity.Name)) ? ("#" + entity.Index) : entity.Name) + "." + field.Name, 700f, 300f,
							delegate (BGPopup _)
							{
								BGTextAreaFieldEditor.Gui(focus, context, entity, field);
								bool multiLine = BGMultilineStringEditor.MultiLine;
								if (multiLine)
								{
									// Holding the key again while the popup is drawn closes it.
									_.Close();
								}
							}, null, () => v2, null);
					}
				}
			}
		}
	}
}
