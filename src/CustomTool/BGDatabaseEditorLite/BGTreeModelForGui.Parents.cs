/*
 * Looks up and removes tree nodes. Structure nodes keep their child ids as strings, and these are
 * compared to a BGId through IsEqual. Remove takes a node out of its own entry, out of each
 * structure node's child list and out of the root order.
 */
using System;
using System.Linq;
using BansheeGz.BGDatabase;

namespace BansheeGz.BGDatabase.Editor
{
	public partial class BGTreeModelForGui
	{
		public partial class StructureNode
		{
			public String FindChild(BGId childId)
			{
				return ChildNodes.Find(childId.IsEqual);
			}
		}

		public StructureNode FindParent(Predicate<StructureNode> filter)
		{
			var child = FindInStructure(filter);
			// Finds the node that matches the filter, then returns the first structure node whose
			// child list holds that node's id. Returns null if no node matches.
			return child == null ? null : Structure.FirstOrDefault(node => node.ChildNodes.Contains(child.Id));
		}

		//forgets the node: its own entry, its place under other nodes, its root order
		public void Remove(BGId nodeId)
		{
			DeleteFolder(nodeId);
			foreach (var node in Structure) node.RemoveChild(nodeId);
			Order.RemoveAll(nodeId.IsEqual);
		}

		public void RemoveChildNode(String nodeId)
		{
			DeleteInStructure(node => node.Id == nodeId);
			// List.Remove drops only the first entry equal to nodeId, while Remove above clears
			// every matching entry from Order.
			Order.Remove(nodeId);
		}
	}
}
