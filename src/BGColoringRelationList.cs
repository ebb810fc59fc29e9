/*
 * Lists a table's rows preceded by a NoValue marker, labelling rows by their string "Name" field
 * and the marker as "No Value".
 */
using System;
using System.Collections.Generic;

namespace BansheeGz.BGDatabase.Editor
{
	public class BGColoringRelationList : BGListView<object>
	{
		private readonly List<BGEntity> result = new List<BGEntity>();
		private readonly List<object> all = new List<object>();
		/// <summary>
		/// Identity sentinel that the relation pane compares by reference to map the no-value entry
		/// to a special id.
		/// </summary>
		public static readonly object NoValue = new object();

		public BGColoringRelationList(BGMetaEntity meta) :
			base(null, b=>
			{
				var entity = b as BGEntity;
				return entity != null ? ((BGField<string>)meta.GetField("Name"))[entity.Index] : "No Value";
			})
		{
			Provider = () =>
			{
				meta.FindEntities(null, result);
				all.Clear();
				all.Add(NoValue);
				all.AddRange(result);
				return all;
			};
		}

	}
}
