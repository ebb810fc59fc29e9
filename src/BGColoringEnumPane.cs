/*
 * Right side of the enum split view: for the value selected in the list it shows an Off/On toggle
 * and, while On, a color field that edits that value's color.
 */
using System;
using UnityEditor;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
	public class BGColoringEnumPane : BGView
	{
		private readonly BGColoringModelCell model;
		public Enum current;
		private readonly BGButtonGroup btnGroup;

		public BGColoringEnumPane(BGColoringEnumList list, BGColoringModelCell model)
		{
			this.model = model;

			//button group
			btnGroup = new BGButtonGroup(new[] {new GUIContent("Off"), new GUIContent("On")}, new[] {60, 60}, () =>
			{
				//on off button clicked
				switch (btnGroup.Current)
				{
					case 0:
						//Off
						this.model.EnumModelNotNull.RemoveEnumSetting(current);
						break;
					case 1:
						//On
						this.model.EnumModelNotNull.EnsureEnumSetting(current).Color = Color.red * new Color(1, 1, 1, 0.2f);
						BGColoringSettings.MarkDirty();
						break;
				}
			});

			//item selected
			list.OnSelect = b =>
			{
				current = b;
				if (current != null)
					btnGroup.Current = this.model.EnumModelNotNull.GetEnumSetting(current) != null ? 1 : 0;
			};
		}

		
		public override void Gui()
		{
			if (current == null)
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

			var setting = model.EnumModelNotNull.GetEnumSetting(current);
			//color
			if (setting != null)
			{
				var newColor = EditorGUILayout.ColorField(new GUIContent("Bgcolor"), setting.Color);
				// MarkDirty is called only when the color actually changed.
				if (setting.Color != newColor)
				{
					setting.Color = newColor;
					BGColoringSettings.MarkDirty();
				}
			}
		}
	}
}
