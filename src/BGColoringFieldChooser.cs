/*
 * Lists the fields of one table that satisfy the given predicate, labelled by name, returning the
 * same reused list each time items are requested.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
	public class BGColoringFieldChooser : BGListView<BGField>
	{
		private readonly BGMetaEntity meta;
		private readonly List<BGField> result = new List<BGField>();

		public BGColoringFieldChooser(BGMetaEntity meta, Predicate<BGField> pattern) : 
			base(null, f => f.Name)
		{
			this.meta = meta;
			Provider = () =>
			{
				meta.FindFields(result, pattern);
				return result;
			};
		}
	}
}
