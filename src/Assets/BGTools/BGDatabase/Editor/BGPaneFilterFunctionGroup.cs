/*
 * Pane for a group of filter conditions: its header row toggles the group's Or flag, deletes the
 * group, or adds a child group or condition, reports each structural change through
 * onStructureChanged, and then calls OnGui so subclasses can add content below.
 */
using System;
using JetBrains.Annotations;
using UnityEditor;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
	[PublicAPI]
	public class BGPaneFilterFunctionGroup : BGPaneFilterFunctionA
	{
		public BGPaneFilterFunctionGroup(BGFilterFunctionGroup group, Action<BGFilterFunctionA> onStructureChanged)
		{
			UseScrollView = true;

			Add(new BGView.DefaultView(
									   () =>
									   {
										   BGEditorUtility.Horizontal(BGStyle.Pane, () =>
										   {
											   //or
											   group.Or = EditorGUILayout.Toggle(L.upq, group.Or, BGStyle.Editor_Toggle);

											   //delete
											   GUILayout.FlexibleSpace();
											   // A group without a parent, such as the root, cannot
											   // be deleted; after a deletion the callback receives
											   // null instead of a new child.
											   using (BGUsingEditor.DisableGUI(group.Parent == null))
												   if (GUILayout.Button(L.uRA, BGStyle.Button))
												   {
													   group.Parent?.Remove(group);
													   onStructureChanged(null);
												   }

											   //add group
											   if (GUILayout.Button(L.uRQ, BGStyle.Button))
											   {
												   // The new child gets its parent before it is added,
												   // and it is passed to the callback so the owner can
												   // show it.
												   var child = new BGFilterFunctionGroup {Parent = @group};
												   group.Add(child);
												   onStructureChanged(child);
											   }

											   //add function
											   if (GUILayout.Button(L.uSA, BGStyle.Button))
											   {
												   var child = new BGFilterFunction {Parent = @group};
												   group.Add(child);
												   onStructureChanged(child);
											   }
										   });

										   OnGui();
									   }));
		}

		protected virtual void OnGui()
		{
		}
	}
}
