/*
 * Draws a filter text box with a clear button and applies the typed text to lists through a
 * matcher supplied by the caller. Gui keeps filterText current, and Filter reads it, so a list is
 * filtered by whatever was typed in the latest GUI pass.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BansheeGz.BGDatabase.Editor;
using UnityEngine;
using va;

namespace A
{
	internal class FilterField<T0>
	{
		internal FilterField(Func<T0, string, bool> matcher)
		{
			this.focus = new BGTableFocusController.TransferFocus(true);
			this.matcher = matcher;
		}

		public void Gui()
		{
			BGEditorUtility.Horizontal(delegate()
			{
				GUILayout.Label(apa.aK(), BGStyle.Editor_label, new GUILayoutOption[]
				{
					GUILayout.Width(40f)
				});
				this.focus.Start();
				this.filterText = GUILayout.TextField(this.filterText, BGStyle.Editor_textField, new GUILayoutOption[0]);
				this.focus.End();
				if (GUILayout.Button(apa.K(), string.IsNullOrEmpty(this.filterText) ? BGStyle.ButtonClearFilter : BGStyle.ButtonClearFilterActive, BGEditorUtility.OptionsMinRect))
				{
					this.filterText = apa.K();
				}
			}, new GUILayoutOption[0]);
		}

		/// <summary>
		/// Null or empty text returns the input list itself, not a copy. Otherwise it returns a new
		/// list of the items the matcher accepts.
		/// </summary>
		public List<T0> Filter(List<T0> list)
		{
			if (string.IsNullOrEmpty(this.filterText))
			{
				return list;
			}
			return list.Where(new Func<T0, bool>(this.Matches)).ToList<T0>();
		}

		private bool Matches(T0 item)
		{
			return this.matcher(item, this.filterText);
		}

		private readonly Func<T0, string, bool> matcher;

		private string filterText;

		private readonly BGTableFocusController.TransferFocus focus;
	}
}
