/*
 * Table view for the sort fields of a filter root; it adds no members of its own.
 */
using UnityEngine;
using UnityEditor;
using BansheeGz.BGDatabase.Editor;
using BansheeGz.BGDatabase;

namespace BansheeGz.BGDatabase.Editor
{
	public class BGTableViewFilterSortFields : BGTableView<BGFilterFunctionRoot.SortField>
	{
	}
}
