/*
 * Holds a serializable tree layout. UserNodes carry named nodes. Structure nodes carry an ordered
 * list of child ids and a collapsed flag. Ids are stored as strings and matched against BGId
 * values with IsEqual. Every lookup is a linear scan that returns the first match.
 * EnsureInStructure builds a node through the caller's provider only when no match exists. Folder
 * deletion removes matching entries from both lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BansheeGz.BGDatabase;

namespace BansheeGz.BGDatabase.Editor
{
	[System.Serializable]
	public partial class BGTreeModelForGui
	{
		[System.Serializable]
		public abstract class AbstractNode
		{
			public String Id;
		}

		[System.Serializable]
		public class UserNode : AbstractNode
		{
			public String Name;
		}

		[System.Serializable]
		public partial class StructureNode : AbstractNode
		{
			/// <summary>
			/// Child ids are kept as strings so they serialize. AddChild does not check for
			/// duplicates, while RemoveChild removes every matching entry.
			/// </summary>
			public List<String> ChildNodes = new List<string>();

			public bool Collapsed;

			public void RemoveChild(BGId modelId)
			{
				ChildNodes.RemoveAll(modelId.IsEqual);
			}

			public void AddChild(BGId modelId)
			{
				ChildNodes.Add(modelId.ToString());
			}

			/// <summary>
			/// Returns -1 when the child is not listed.
			/// </summary>
			public int FindChildIndex(BGId childId)
			{
				return ChildNodes.FindIndex(childId.IsEqual);
			}

			/// <summary>
			/// Both indexes must be valid, or the List indexer throws ArgumentOutOfRangeException.
			/// </summary>
			public void SwapChildren(int index1, int index2)
			{
				var item = ChildNodes[index2];
				ChildNodes[index2] = ChildNodes[index1];
				ChildNodes[index1] = item;
			}
		}

		public List<UserNode> UserNodes = new List<UserNode>();
		public List<StructureNode> Structure = new List<StructureNode>();
		public List<string> Order = new List<string>();

		public StructureNode FindInStructure(Predicate<StructureNode> filter)
		{
			return Structure.FirstOrDefault(node => filter(node));
		}

		public StructureNode EnsureInStructure(Predicate<StructureNode> filter, Func<StructureNode> provider)
		{
			var node = FindInStructure(filter);

			if (node != null) return node;

			node = provider();
			Structure.Add(node);
			return node;
		}

		public void DeleteInStructure(Predicate<StructureNode> filter)
		{
			// The loop walks backwards so that RemoveAt does not shift entries still to be
			// checked, and every matching node is removed.
			for (var i = Structure.Count - 1; i >= 0; i--)
			{
				var node = Structure[i];
				if (!filter(node)) continue;
				Structure.RemoveAt(i);
			}
		}

		public void DeleteFolder(BGId folderId)
		{
			DeleteInStructure(node => folderId.IsEqual(node.Id));
			UserNodes.RemoveAll(node => folderId.IsEqual(node.Id));
		}

		public bool IsCollapsed(BGId nodeId)
		{
			// An id with no structure node counts as not collapsed.
			return FindInStructure(node => nodeId.IsEqual(node.Id))?.Collapsed ?? false;
		}
	}
}
