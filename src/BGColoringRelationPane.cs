/*
 * Same Off/On and color editing as the enum pane, but keyed by the BGId of the selected related
 * row.
 */
using UnityEditor;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
	public class BGColoringRelationPane : BGView
	{
		private readonly BGColoringModelCell model;
		private readonly BGButtonGroup btnGroup;
		/// <summary>
		/// Empty means nothing is selected, which Gui shows as a prompt instead of the toggle.
		/// </summary>
		private BGId current;

		public BGColoringRelationPane(BGColoringRelationList list, BGColoringModelCell model)
		{
			this.model = model;

			//button group
			btnGroup = new BGButtonGroup(new[] { new GUIContent("Off"), new GUIContent("On") }, new[] { 60, 60 }, () =>
			{
				//on off button clicked
				switch (btnGroup.Current)
				{
					case 0:
						//Off
						this.model.RelationModelNotNull.RemoveRelationSetting(current);
						break;
					case 1:
						//On
						this.model.RelationModelNotNull.EnsureRelationSetting(current).Color = Color.red * new Color(1, 1, 1, 0.2f);
						BGColoringSettings.MarkDirty();
						break;
				}
			});


			//item selected
			list.OnSelect = b =>
			{
				{
					var entity = b as BGEntity;
					// A row maps to its own id, the NoValue marker to
					// BGCellColorRendererRelation.NoValueId, and anything else to Empty.
					current = entity != null ? entity.Id : (b == BGColoringRelationList.NoValue ? BGCellColorRendererRelation.NoValueId : BGId.Empty);
				}
				// The toggle is synced only for a real selection; with Empty, Gui hides it anyway.
				if (!current.IsEmpty)
					btnGroup.Current = this.model.RelationModelNotNull.GetRelationSetting(current) != null ? 1 : 0;
			};
		}


		public override void Gui()
		{
			if (current.IsEmpty)
			{
				//not selected
				BGEditorUtility.Horizontal(() =>
				{
					BGEditorUtility.Label("Select item from the list at left");
					GUILayout.FlexibleSpace();
				});
				return;
			}

			//button group
			btnGroup.Gui();

			var setting = model.RelationModelNotNull.GetRelationSetting(current);
			//color
			if (setting != null)
			{
				var newColor = EditorGUILayout.ColorField(new GUIContent("Bgcolor"), setting.Color);
				if (setting.Color != newColor)
				{
					setting.Color = newColor;
					BGColoringSettings.MarkDirty();
				}
			}
		}
	}
}
