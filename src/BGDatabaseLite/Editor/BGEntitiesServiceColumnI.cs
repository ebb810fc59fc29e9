/*
 * Column class for the table's non-field service cells, such as add, validation, popup edit, index
 * and delete. Each instance carries a fixed BGId that is exposed as a string through ColumnId. The
 * static ids serve as the shared keys the columns provider passes when it creates these columns.
 */
using System;
using BansheeGz.BGDatabase;
using UnityEngine;
using Object = UnityEngine.Object;

namespace BansheeGz.BGDatabase.Editor
{
	/// <summary>
	/// Add, valid, edit, index, delete columns
	/// </summary>
	public partial class BGEntitiesServiceColumn:BGTableView<BGEntity>.Column, BGEntitiesColumnI
	{
		private readonly string columnId;


		public BGEntitiesServiceColumn(BGId columnId, string name):base(name)
		{
			// Stored as a string because BGEntitiesColumnI exposes the id in string form.
			this.columnId = columnId.ToString();
		}

		public string ColumnId => columnId;


		/// <summary>
		/// Built once from constant strings, so every table uses the same id for a given kind of
		/// service column.
		/// </summary>
		internal static readonly BGId ExtraColumnId = new BGId(Warnings.extraColumnId);
		internal static readonly BGId DeleteColumnId = new BGId(Warnings.deleteColumnId);
		internal static readonly BGId ValidColumnId = new BGId(Warnings.validColumnId);
		internal static readonly BGId IndexColumnId = new BGId(Warnings.indexColumnId);
		internal static readonly BGId AddColumnId = new BGId(Warnings.addColumnId);
		internal static readonly BGId EditColumnId = new BGId(Warnings.editColumnId);
		internal static readonly BGId RowEditColumnId = new BGId(Warnings.rowEditColumnId);
	}
}
