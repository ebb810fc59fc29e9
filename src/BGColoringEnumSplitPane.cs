/*
 * Pairs the enum value list, 160 px wide on the left, with the color pane and wires the list's
 * selection into that pane.
 */
using System;

namespace BansheeGz.BGDatabase.Editor
{
	public class BGColoringEnumSplitPane : BGSplitPane<BGColoringEnumList, BGColoringEnumPane>
	{
		public Type enumType;
		public BGColoringModelCell model;

		internal BGColoringEnumSplitPane(BGColoringModelCell settings, Type type)
		{
			model = settings;
			enumType = type;
			var left = new BGColoringEnumList(type);
			LeftView = left;
			RightView = new BGColoringEnumPane(left, settings);
			SetLeftWidth(160);
		}
	}
}
