/*
 * Type selector with the same clear button, filter box and base-selector order as the other
 * selectors, plus a helper that builds display names for types.
 */
using System;
using System.Collections.Generic;
using BansheeGz.BGDatabase.Editor;
using UnityEngine;
using va;

namespace A
{
	internal class TypeSelector : SelectorA<Type>
	{
		/// <summary>
		/// List&lt;T&gt; shows T's full name between two fixed strings, and Nullable&lt;T&gt; shows
		/// it with a suffix. For example, List&lt;int&gt; gives prefix + System.Int32 + suffix.
		/// Other generic types and plain types use FullName.
		/// </summary>
		private static string GetTypeName(Type type)
		{
			if (type == null)
			{
				return apa.cC();
			}
			if (type.IsGenericType)
			{
				if (type.GetGenericTypeDefinition() == typeof(List<>))
				{
					return apa.HS() + type.GetGenericArguments()[0].FullName + apa.Hs();
				}
				if (type.GetGenericTypeDefinition() == typeof(Nullable<>))
				{
					return type.GetGenericArguments()[0].FullName + apa.HT();
				}
			}
			return type.FullName;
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

		private readonly FilterField<Type> filter;
	}
}
