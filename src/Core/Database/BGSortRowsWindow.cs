/*
 * Runs a small editor window that sorts the rows of the table active on the Data tab by an ordered
 * list of fields the user picks. On each GUI pass it fetches the active table, drops selected
 * fields that no longer apply, and draws the add, sort and remove controls. The chosen fields live
 * in sortFields between passes. The order in that list sets sort priority: the first field
 * decides, and later fields only break ties.
 */
using System.Collections.Generic;
using BansheeGz.BGDatabase;
using UnityEditor;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
	//Sort rows on Data tab with respect to values of different fields.
	public class BGSortRowsWindow : EditorWindow
	{
		//refs to BGField
		private readonly List<BGField> sortFields = new List<BGField>();

		public static void OpenSortRowsWindow()
		{
			var window = CreateInstance<BGSortRowsWindow>();
			window.titleContent = new GUIContent(BGEditorLocalization.FilterSortRowsWindowTitle.Localized());
			window.Show();
		}

		void OnGUI()
		{
			BGEditorUtility.WindowLayout(BGEditorLocalization.FilterSortRowsWindowTitle.Localized(), Gui);
		}

		private void OnDestroy()
		{
		}

		private void SelectionChanged()
		{
			Repaint();
		}

		private void Gui()
		{
			BGEditorUtility.HelpBox(BGEditorLocalization.FilterSortRowsTooltip.Localized(), MessageType.Info);

			string errorMessage = null;
			// SelectionChanged is handed over as a callback, and all it does is repaint this
			// window; the table is only drawn when no error message comes back.
			var repo = BGEntitySelection.RetrieveFromActiveTable(ref errorMessage, SelectionChanged);

			if (errorMessage == null)
				Gui(repo);
			else ShowError(errorMessage);
		}

		private void Gui(BGTableEntities table)
		{
			// A deleted table counts as no table, and the chosen fields are cleared then.
			var meta = table.Meta != null && !table.Meta.IsDeleted ? table.Meta : null;
			if (meta == null)
			{
				sortFields.Clear();
				ShowError(BGEditorLocalization.ConditionalFilterNoColumns.Localized());
				return;
			}

			// The list is dropped when its first field's table was deleted or is not the table now
			// active, so fields from a previous table are not carried over.
			if (sortFields.Count > 0)
				if (sortFields[0].Meta.IsDeleted || !sortFields[0].Meta.Equals(meta))
					sortFields.Clear();

			// The loop walks backwards so RemoveAt does not shift entries still to be checked.
			for (int i = sortFields.Count - 1; i >= 0; i--) if (sortFields[i].IsDeleted) sortFields.RemoveAt(i);


			BGEditorUtility.Label(BGEditorLocalization.FilterSortRowsWindowTable.Localized() + meta.Name);

			BGEditorUtility.Horizontal(() =>
			{
				if (GUILayout.Button(BGEditorLocalization.ShowEntityFindFieldBtn.Localized(), BGStyle.Button))
				{
					var listView = new BGFieldPathListView(meta, null,
						f => typeof(System.IComparable).IsAssignableFrom(f.ValueType) && !sortFields.Contains(f));
					listView.OnSelect = t =>
					{
						if (t != null) sortFields.Add(t.TargetField);
						listView.Close();
					};
					BGPopup.Popup("Find field", 400, 500, popup => listView.ShowPopup(popup));
				}

				using (BGUsingEditor.DisableGUI(sortFields.Count == 0))
				{
					if (GUILayout.Button(BGEditorLocalization.FilterSortRowsWindowBtn.Localized(), BGStyle.Button, GUILayout.Width(70)))
					{
						// Fields are compared in list order, and the first non-zero result
						// decides. Null sorts before any value, and two nulls tie. For example,
						// with fields [Level, Name], rows with Level 3 and Level 5 are ordered by
						// Level alone, while two rows with Level 3 fall through to Name.
						meta.SortEntities((e1, e2) =>
						{
							foreach (BGField field in sortFields)
							{
								var v1 = (System.IComparable) field.GetValue(e1.Index);
								var v2 = (System.IComparable) field.GetValue(e2.Index);
								int result;
								if (v1 == null && v2 == null) result = 0;
								else if (v1 == null) result = -1;
								else if (v2 == null) result = 1;
								else result = v1.CompareTo(v2);
								if (result != 0) return result;
							}

							return 0;
						});
						// The main database window is repainted so the new row order shows at
						// once.
						BGRepoWindow.RepaintInstance();
					}
				}
			});
			GUILayout.Space(4);

			BGEditorUtility.Horizontal(() =>
			{
				BGEditorUtility.Label(BGEditorLocalization.FilterSortRowsWindowFields.Localized(), 140);
				if (sortFields.Count == 0) BGEditorUtility.Label(BGEditorLocalization.FilterSortRowsWindowMessage.Localized());
				else
					BGEditorUtility.Vertical(() =>
					{
						foreach (BGField field in sortFields)
						{
							// Each chosen field is drawn as a button, and clicking it removes that
							// field from the sort.
							if (BGEditorUtility.Button(field.Name))
							{
								sortFields.Remove(field);
								// ExitGUI ends this GUI pass right away, so the foreach does not
								// continue over the list it just changed.
								GUIUtility.ExitGUI();
							}
						}
					});
			});
		}

		private void ShowError(string message)
		{
			BGEditorUtility.HelpBox(message, MessageType.Error);
		}
	}
}
