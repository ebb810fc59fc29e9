/*
 * Editor split pane with a filter tree on the left and an editor for the selected node on the
 * right. Selecting a node builds a matching right pane for the root, a group or a single function.
 * Group panes get a callback that rebuilds the tree, selects the node it passes and opens it.
 * Deleting from a right pane rebuilds the tree and selects the deleted node's parent. The left
 * width is stored in editor settings.
 */
using System;
using UnityEditor;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
	public class BGSplitPaneFilter : BGSplitPane<BGTreeViewFilter, BGPaneFilterFunctionA>
	{
		public BGSplitPaneFilter(BGFilterFunctionRoot root, Func<float> heightGetter) : base(null, null)
		{
			HeightGetter = heightGetter;
			LeftView = new BGTreeViewFilter(root, "search")
			{
				OnSelect = Select,
			};
		}

		private void Select(BGFilterFunctionA d)
		{
			switch (d)
			{
				case null:
					AssignRight(null);
					break;
				case BGFilterFunctionGroup grp:
				{
					BGPaneFilterFunctionGroup group;
					// The root case must come before the plain group case because a root is also a
					// group.
					switch (grp)
					{
						case BGFilterFunctionRoot rt:
							group = new BGPaneFilterFunctionRoot(rt, a =>
							{
								LeftView.ReConstruct();
								LeftView.Selected = a;
								Select(a);
								GUIUtility.ExitGUI();
							});
							break;
						default:
							group = new BGPaneFilterFunctionGroup(grp, a =>
							{
								LeftView.ReConstruct();
								LeftView.Selected = a;
								Select(a);

								GUIUtility.ExitGUI();
							});
							break;
					}

					AssignRight(group);
					break;
				}

				default:
					AssignRight(new BGPaneFilterFunction((BGFilterFunction) d));
					break;
			}

			// ExitGUI aborts the current IMGUI pass, so nothing more is drawn or handled this
			// frame for the old selection.
			GUIUtility.ExitGUI();
		}

		public override float GetLeftWidth()
		{
			return BGSettingsEditor.Model.FilterLeftWidth;
		}

		public override void SetLeftWidth(float width)
		{
			var model = BGSettingsEditor.Model;
			model.FilterLeftWidth = width;
			BGSettingsEditor.FireChange();
		}

		public void AssignRight(BGPaneFilterFunctionA pane)
		{
			// The old pane's delete callback is detached so only the current pane can trigger
			// DeleteRight.
			if (RightView != null) RightView.OnDelete = null;
			RightView = pane;
			if (pane != null) pane.OnDelete = DeleteRight;
		}

		private void DeleteRight(BGFilterFunctionA obj)
		{
			LeftView.ReConstruct();
			LeftView.Selected = obj.Parent;

			RightView = null;
			GUIUtility.ExitGUI();
		}
	}
}
