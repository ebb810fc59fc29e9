/*
 * Abstract base for filter panes that adds a settable OnDelete callback receiving the deleted
 * filter function.
 */
using System;
using JetBrains.Annotations;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
	[PublicAPI]
	public abstract class BGPaneFilterFunctionA : BGVerticalPane
	{
		private Action<BGFilterFunctionA> onDelete;

		public Action<BGFilterFunctionA> OnDelete
		{
			get { return onDelete; }
			set { onDelete = value; }
		}
	}
}
