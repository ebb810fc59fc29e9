/*
 * Foldable toolbar that draws the table's text filter; folding stores the state in TBFilterFolded
 * and fires a settings change.
 */
using BansheeGz.BGDatabase;
using UnityEditor;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
	public class BGTableEntitiesFilterToolbar : BGTableEntitiesToolbarA
	{
		public BGTableEntitiesFilterToolbar(BGTableEntities table) : base(table, BGSettingsEditor.Model.TBFilterFolded)
		{
		}

		protected override void MyGui()
		{
			table.TextFilter.Gui();
		}

		protected override void SetFolded(bool value)
		{
			BGSettingsEditor.Model.TBFilterFolded = value;
			BGSettingsEditor.FireChange();
		}
	}
}
