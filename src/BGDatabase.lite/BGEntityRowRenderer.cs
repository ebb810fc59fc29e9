using System;
using BansheeGz.BGDatabase;
using UnityEditor;
using UnityEngine;
using Object = UnityEngine.Object;

namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>
	///     Base cell renderer
	/// </summary>
	public abstract class BGEntityCellRendererA : BGEntityCellRendererI
	{
		/// <summary>
		///     Filter
		/// </summary>
		public abstract BGEntityCellRendererFilter Filter { get; }


		public abstract void RenderCell(BGEntityCellRendererContext context);

		public virtual void Reset()
		{
		}

		/// <summary>
		///     There may simultanious renderer and we need to order them somehow.
		///     This methods returns priority of this renderer: if 2 renderers are applicable,
		///     renderer with higher priority wins
		/// </summary>
		public virtual int Priority => 0;
	}

    /// <summary>
	///     Context for cell rendering
	/// </summary>
	public class BGEntityCellRendererContext
	{
		public readonly string ColumnName;
		public BGField Field;
        public BGEntity Entity;
		public BGFieldViewContext Context;

		internal Action RenderDefaultAction;

		/// <summary>
		/// Reads the value at the entity's Index, so Field and Entity must both be set first.
		/// </summary>
		public object Value => Field.GetValue(Entity.Index);

		public BGEntityCellRendererContext(string columnName)
		{
			ColumnName = columnName;
		}


		public Rect RenderDefault()
		{
			RenderDefaultAction.Invoke();
			var rect = GUILayoutUtility.GetLastRect();
			// Takes the width and height from Context and right-aligns them to the last layout
			// rect. For example, xMax 300 and Width 100 give x 200. RenderDefaultAction must be
			// set before this is called.
			return new Rect(rect.xMax - Context.Width, rect.y, Context.Width, Context.Height);
		}
	}

    /// <summary>
	///     Filter for cell renderer
	/// </summary>
	public class BGEntityCellRendererFilter
	{
		public readonly MetaFilter[] MetaFilters;


		public BGEntityCellRendererFilter(params MetaFilter[] metaFilters)
		{
			// If no filters are passed, this is an empty array, not null.
			MetaFilters = metaFilters;
		}

		public class MetaFilter
		{
			public readonly string MetaName;
			public string[] IncludeFields;
			public string[] ExcludeFields;

			public MetaFilter(string metaName)
			{
				MetaName = metaName;
			}
		}
	}
}
