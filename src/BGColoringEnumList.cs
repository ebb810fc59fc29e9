/*
 * Builds a list of each value of the given enum type, boxed as Enum, and labels each item with its
 * declared name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
	public class BGColoringEnumList : BGListView<Enum>
	{
		public BGColoringEnumList(Type enumType) :
			base(
				() =>
				{
					var result = new List<Enum>();
					foreach (Enum o in Enum.GetValues(enumType))
						result.Add(o);

					return result;
				}, enumType.IsEnum ? (Func<Enum, string>) (b => Enum.GetName(enumType, b)) : null)
		{ }
	}
}
