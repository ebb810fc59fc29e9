/*
 * Shows a popup listing Unity objects with thumbnails and names, filtered by a case-insensitive
 * substring of the name and optionally sorted by name. Clicking a row calls onSelect and closes
 * the window. The filter text, scroll view and frame texture are static, so they carry over
 * between popups. The list is rebuilt whenever the sort toggle, the filter text or the clear
 * button changes it, and rows whose name equals currentValue get a red frame.
 */
using System;
using System.Collections.Generic;
using BansheeGz.BGDatabase;
using UnityEditor;
using UnityEngine;
using Object = UnityEngine.Object;

namespace BansheeGz.BGDatabase.Editor
{
	public class BGUnityObjectChooser
	{
		private static BGScrollView scrollView = new BGScrollView();

		private static string lastFilter;

		private static Texture2D filterButtonColor;

		/// <summary>
		/// Passes the field by ref to Texture1X1 so the red 1x1 frame texture can be stored there.
		/// </summary>
		public static Texture2D CurrentTexture => BGEditorUtility.Texture1X1(ref filterButtonColor, () => new Color32(255, 0, 0, 255));

		public static void Show(List<Object> objects, string path, string currentValue, Action<BGPopup> additionalGui, Action<Object> onSelect)
		{
			// The closures capture filteredObjects and reassign it when the filter or sort
			// changes, so later GUI passes draw the new list. The window is 600 wide, and 700
			// instead of 600 tall when additionalGui is given.
			List<Object> filteredObjects = Filter(objects);
			BGEditorUtility.ShowWindowWithPosition(BGPopup.GetPopup(r.S._Editor.Choose_sprite + path + r.S.FilterforAlphabethicalsorting, delegate(BGPopup w)
			{
				BGEditorUtility.Horizontal(BGStyle.Editor_HelpBox, delegate
				{
					BGEditorUtility.Toggle(new GUIContent(r.S._Editor.Sortbyname, r.S._Editor.EnablessortingforallspritesinproemditorordatabaseeditorSortingisnotappliedintimeandloadingsomelargeatlastypacakgesmightbeslow), BGEditorPrefs.SortSpritesAlphabetical, delegate(bool b)
					{
						BGEditorPrefs.SortSpritesAlphabetical = b;
						filteredObjects = Filter(objects);
					});
					GUILayout.Space(4f);
					BGEditorUtility.Label(r.S._Editor.Filter__);
					// The text is compared with lastFilter on every GUI pass, and any change
					// re-filters. A null filter is shown as empty.
					string text = GUILayout.TextField(lastFilter ?? r.S.Empty, BGStyle.Editor_textField, GUILayout.Width(80f));
					if (!string.Equals(text, lastFilter))
					{
						lastFilter = text;
						filteredObjects = Filter(objects);
					}
					bool flag = !string.IsNullOrEmpty(lastFilter);
					using (BGUsingEditor.DisableGUI(!flag))
					{
						GUIStyle gUIStyle = (flag ? BGStyle.ButtonClearFilterActive : BGStyle.ButtonClearFilter);
						// The style is copied so that fixing its size to 19x19 does not alter the
						// shared style.
						gUIStyle = new GUIStyle(gUIStyle)
						{
							fixedHeight = 19f,
							fixedWidth = 19f
						};
						if (GUILayout.Button(r.S.Empty, gUIStyle, BGEditorUtility.GetOptions(19, 19)))
						{
							lastFilter = null;
							filteredObjects = Filter(objects);
						}
					}
					GUILayout.FlexibleSpace();
				});
				scrollView.Gui(delegate
				{
					if (filteredObjects == null || filteredObjects.Count == 0)
					{
						if (!string.IsNullOrEmpty(lastFilter))
						{
							BGEditorUtility.HelpBox(r.S._Editor.MatchigSprites_not_found_ + lastFilter + r.S.Empty, MessageType.Warning);
						}
						else
						{
							BGEditorUtility.HelpBox(r.S._Editor.MatchigSprites_not_found, MessageType.Warning);
						}
					}
					else
					{
						float height = 32f;
						for (int i = 0; i < filteredObjects.Count; i++)
						{
							Object s = filteredObjects[i];
							BGEditorUtility.Horizontal(BGStyle.TableBack, delegate
							{
								string name = s.name;
								// A 32 px square thumbnail uses the asset preview, or the mini
								// thumbnail when there is no preview, and is drawn only during
								// Repaint.
								Rect rect = GUILayoutUtility.GetRect(height, height, BGEditorUtility.GetOptions((int)height, (int)height));
								if (BGEditorUtility.EventIsRepaint)
								{
									Texture2D texture2D = AssetPreview.GetAssetPreview(s);
									if (texture2D == null)
									{
										texture2D = AssetPreview.GetMiniThumbnail(s);
									}
									if (texture2D != null)
									{
										GUI.DrawTexture(BGEditorUtility.AddPadding(rect, 2), texture2D);
									}
								}
								if (GUILayout.Button(name, BGStyle.Button, GUILayout.Height(height), GUILayout.ExpandWidth(true)))
								{
									onSelect(s);
									w.Close();
								}
							}, GUILayout.Height(height));
							// DrawFrame outlines the last laid-out rect, which is this row.
							// Matching is by exact name, so every object with that name is framed.
							if (currentValue != null && string.Equals(currentValue, s.name))
							{
								DrawFrame();
							}
						}
					}
				}, false, false);
				if (additionalGui != null)
				{
					BGEditorUtility.TabPanel(r.S._Editor.Back, delegate
					{
						additionalGui(w);
					});
				}
			}, null, delegate(EditorWindow w)
			{
				BGEditorUtility.SaveWindowPosition(w, r.S._Editor.Choose_sprite);
			}), r.S._Editor.Choose_sprite, 600f, (additionalGui == null) ? 600 : 700);
		}

		/// <summary>
		/// Draws four 2 px strips along the left, right, top and bottom edges of the last rect.
		/// </summary>
		private static void DrawFrame()
		{
			if (BGEditorUtility.EventIsRepaint)
			{
				Rect lastRect = GUILayoutUtility.GetLastRect();
				int num = 2;
				Texture2D currentTexture = CurrentTexture;
				GUI.DrawTextureWithTexCoords(new Rect(lastRect)
				{
					width = (float)num
				}, currentTexture, new Rect(0f, 0f, 1f, 1f));
				GUI.DrawTextureWithTexCoords(new Rect(lastRect)
				{
					x = lastRect.xMax - (float)num,
					width = (float)num
				}, currentTexture, new Rect(0f, 0f, 1f, 1f));
				GUI.DrawTextureWithTexCoords(new Rect(lastRect)
				{
					height = (float)num
				}, currentTexture, new Rect(0f, 0f, 1f, 1f));
				GUI.DrawTextureWithTexCoords(new Rect(lastRect)
				{
					y = lastRect.yMax - (float)num,
					height = (float)num
				}, currentTexture, new Rect(0f, 0f, 1f, 1f));
			}
		}

		/// <summary>
		/// Always returns a new list and leaves the input unchanged. Objects with empty names or
		/// names not containing the filter (ignoring case) are dropped, and the rest are sorted
		/// only when sorting is enabled and more than one item remains.
		/// </summary>
		private static List<Object> Filter(List<Object> objects)
		{
			List<Object> list = new List<Object>(objects);
			if (!string.IsNullOrEmpty(lastFilter))
			{
				list.RemoveAll((Object o) => string.IsNullOrEmpty(o.name) || o.name.IndexOf(lastFilter, StringComparison.OrdinalIgnoreCase) < 0);
			}
			if (BGEditorPrefs.SortSpritesAlphabetical && list.Count > 1)
			{
				Sort(list);
			}
			return list;
		}

		protected static void Sort(List<Object> list)
		{
			// Ordinal comparison puts uppercase letters before lowercase, so "Zed" sorts before
			// "apple".
			list.Sort((Object x, Object y) => string.CompareOrdinal(x.name, y.name));
		}
	}
}
