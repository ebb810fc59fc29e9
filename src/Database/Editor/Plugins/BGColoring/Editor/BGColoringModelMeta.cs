/*
 * Serializable coloring setting for a whole meta: either no color or one solid color, keyed
 * through Id by the meta's id string.
 */
using System;
using BansheeGz.BGDatabase;
using UnityEditor;
using UnityEngine;
using Event = UnityEngine.Event;
using Object = System.Object;
using PopupWindow = UnityEditor.PopupWindow;

namespace BansheeGz.BGDatabase.Editor
{
	[Serializable]
	public class BGColoringModelMeta : BGColoringWithId
	{
		public enum BGColoringModeEnum
		{
			NoColor,
			SolidColor
		}

		//id of meta that we are applying settings for
		public string
			MetaId;

		public BGColoringModeEnum
			Mode;

		public Color
			Color;


		public string Id => MetaId;
	}
}
