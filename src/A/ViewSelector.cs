/*
 * Selector for meta views. Each GUI pass draws a clear-selection button, enabled only when a view
 * is selected, then the filter box, then the base selector. GetName shows a placeholder for a null
 * view.
 */
using BansheeGz.BGDatabase;
using BansheeGz.BGDatabase.Editor;
using UnityEngine;
using va;

namespace A
{
	internal class ViewSelector : SelectorA<BGMetaView>
	{
		private static string GetName(BGMetaView view)
		{
			if (view != null)
			{
				return view.Name;
			}
			return apa.cC();
		}

		public override void Gui()
		{
			using (BGUsingEditor.DisableGUI(this.Selected == null))
			{
				if (GUILayout.Button(apa.HR(), BGStyle.Button, new GUILayoutOption[0]))
				{
					this.Selected = null;
				}
			}
			this.filter.Gui();
			base.Gui();
		}

		private readonly FilterField<BGMetaView> filter;
	}
}
