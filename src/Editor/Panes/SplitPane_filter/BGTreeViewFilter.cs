/*
 * Tree view of a filter root that mirrors the group hierarchy as nodes and draws invalid functions
 * with red text. ReConstruct drops the existing roots and builds a single root node again,
 * attaching subgroups recursively and then each group's functions.
 */
using BansheeGz.BGDatabase;
using UnityEditor;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
	public class BGTreeViewFilter : BGTreeView<BGFilterFunctionA>
	{
		private readonly BGFilterFunctionRoot _root;

		public BGTreeViewFilter(BGFilterFunctionRoot root, string name):base(name)
		{
			_root = root;
			ReConstruct();
		}

		protected override void ItemUi(BGFilterFunctionA obj, GUIStyle style, bool isCurrent)
		{
			//if this is group or valid function - draw as normal
			if (obj is BGFilterFunctionGroup || ((BGFilterFunction)obj).Error == null)
			{
				base.ItemUi(obj, style, isCurrent);
				return;
			}

			var label = obj.Name;
			GUIStyle error;
			// The selected row keeps the selected cell background; the text is red in both cases.
			if (!Equals(Selected, obj))
			{
				error = new GUIStyle(BGStyle.Cell);
				error.normal.textColor = Color.red;
			}
			else
			{
				error = new GUIStyle(BGStyle.CellSelected);
				error.normal.textColor = Color.red;
			}

			GUILayout.Label(label , error);
		}

		public void ReConstruct()
		{
			Roots.Clear();

			var node = new BGTreeNode<BGFilterFunctionA>(this, _root);
			ProcessFilterNode(node);
			Roots.Add(node);
		}

		private void ProcessFilterNode(BGTreeNode<BGFilterFunctionA> node)
		{
			// Function nodes end the recursion; group nodes attach their subgroups and then their
			// functions.
			if (!(node.Model is BGFilterFunctionGroup grp)) return;

			// Child nodes are linked to the tree only by setting Parent, so nothing is added to
			// Roots here.
			grp.ForEachFunctionGroup(grp1 => { ProcessFilterNode(new BGTreeNode<BGFilterFunctionA>(this, grp1) { Parent = node }); });
			grp.ForEachFunction(function1 =>
			{
				var node1 = new BGTreeNode<BGFilterFunctionA>(this, function1);
				node1.Parent = node;
			});
		}
	}
}
