/*
 * Sets up the sort-field table of the root filter group; every column reads and writes the
 * SortField objects in root.SortFields directly, and the add menu appends new entries to that
 * list.
 */
using System;
using UnityEditor;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
	public partial class BGPaneFilterFunctionRoot
	{
		//the root group, plus the table of its sort fields: field, descending, remove; "add" offers the sortable fields
		public BGPaneFilterFunctionRoot(BGFilterFunctionRoot root, Action<BGFilterFunctionA> onStructureChanged) : base(root, onStructureChanged)
		{
			this.root = root;
			// Provider is a lambda, so the table rereads root.SortFields on each draw and shows
			// additions and removals at once.
			sortFields = new BGTableViewFilterSortFields {name = "Sort by", Provider = () => root.SortFields};
			// The label falls back to the stored id text when there is no table or the field is
			// gone.
			sortFields.Add(new BGTableView<BGFilterFunctionRoot.SortField>.Column("Field")
			{
				GetWidth = () => 150,
				Gui = (sortField, context) => GUILayout.Label(root.Meta?.GetField(sortField.FieldId, false)?.Name ?? sortField.FieldIdString, BGStyle.CellLB, context.Options)
			});
			sortFields.Add(new BGTableView<BGFilterFunctionRoot.SortField>.Column("Descending")
			{
				GetWidth = () => 80,
				Gui = (sortField, context) => sortField.Descending = GUILayout.Toggle(sortField.Descending, "", BGStyle.CellToggleLB, context.Options)
			});
			sortFields.Add(new BGTableView<BGFilterFunctionRoot.SortField>.ColumnWithButton("", () => BGStyle.ButtonDelete, sortField => "", sortField => root.SortFields.Remove(sortField))
			{
				GetWidth = () => BGEditorUtility.MinRowHeight, IsServiceColumn = true
			});
			sortFields.OnAdd = () =>
			{
				var menu = new GenericMenu();
				// A field gets a menu item only if its value type implements IComparable or the
				// root accepts it, and only if it is not listed yet, so the menu never adds a
				// duplicate.
				root.Meta?.ForEachField(field => menu.AddItem(new GUIContent(field.Name), false,
					() => root.SortFields.Add(new BGFilterFunctionRoot.SortField {FieldId = field.Id, FieldIdString = field.Id.ToString()})),
					field => (typeof(IComparable).IsAssignableFrom(field.ValueType) || root.SupportAsSortField(field)) && !root.SortFields.Exists(sortField => sortField.FieldId == field.Id));
				menu.ShowAsContext();
			};
		}
	}
}
