/*
 * Root group pane whose extra content below the group header is the sort-fields editor.
 */
using JetBrains.Annotations;
using UnityEditor;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
	[PublicAPI]
	public partial class BGPaneFilterFunctionRoot : BGPaneFilterFunctionGroup
	{
		private readonly BGTableViewFilterSortFields sortFields;
		private readonly BGFilterFunctionRoot root;
		protected override void OnGui() => sortFields.Gui();
	}
}
