/*
 * Wraps a single table column together with its drawing context and an optional custom cell
 * renderer. On construction it sizes the context from the column and the meta's row height and
 * wraps SetWidth so that resizes keep the context in sync. It then chooses a renderer: by full
 * field name for field columns, or by meta name plus a mapped service name for known service
 * columns. Show draws the cell inside a disabled scope when IsDisabled is true for the entity.
 * With a renderer, Show gives it the default drawing as a callback; without one, it draws the
 * column directly.
 */
using System;
using BansheeGz.BGDatabase;
using UnityEngine;
// ReSharper disable NotResolvedInText

namespace BansheeGz.BGDatabase.Editor
{
	/// <summary>
	/// Column container
	/// </summary>
	public class BGTableEntitiesColumn:BGEntitiesColumnI
	{
		/// <summary>
		/// Interface column - id column, service columns, field columns
		/// </summary>
		public readonly BGTableView<BGEntity>.Column column;

		/// <summary>
		/// Gui params
		/// </summary>
		public readonly BGFieldViewContext context;

		/// <summary>
		/// renderer, maybe is NULL
		/// </summary>
		private BGEntityCellRendererI renderer;

		/// <summary>
		/// renderer context, maybe is NULL
		/// </summary>
		private BGEntityCellRendererContext rendererContext;

		public string ColumnId
		{
			get
			{
				// Columns that do not implement BGEntitiesColumnI report an empty id.
				var i = column as BGEntitiesColumnI;
				return i == null ? string.Empty : i.ColumnId;
			}
		}

		public BGTableEntitiesColumn(BGMetaEntity meta, BGTableView<BGEntity>.Column column)
		{
			if (column == null) throw new Exception(Warnings.columnCannotBeNull);

			this.column = column;

			context = new BGFieldViewContext(column.Width, BGTableEntitiesRenderer.GetRowHeight(meta.Id), 0, 1);

			// The context is resized before the original handler persists the width; columns
			// without SetWidth keep their first context size.
			if (column.SetWidth != null)
			{
				var realSetWidth = column.SetWidth;
				column.SetWidth = width =>
				{
					context.Set(width, BGTableEntitiesRenderer.GetRowHeight(meta.Id));
					realSetWidth(width);
				};
			}

			DefineRenderer(meta);
		}

		/// <summary>
		/// Look if there is any matching renderer
		/// </summary>
		private void DefineRenderer(BGMetaEntity meta)
		{
			var fc = column as BGFieldColumnI;
			if (fc != null)
			{
				renderer = BGEntityCellRendererProvider.GetRenderer(fc.Field.FullName);
				rendererContext = new BGEntityCellRendererContext(column.Name) { Field = fc.Field };
				return;
			}

			//service
			string serviceName;
			// Service columns are told apart by display name, so renaming one of these constants
			// changes which renderer it gets.
			switch (column.Name)
			{
				case Warnings.add:
					serviceName = BGEntitiesServiceColumnDefs.CFull;
					break;
				case Warnings.deltaCheckBox:
					serviceName = BGEntityCellRendererToggle.Name;
					break;
				case Warnings.index:
					serviceName = BGEntitiesServiceColumnDefs.bFull;
					break;
				case Warnings.paint:
					serviceName = BGEntitiesServiceColumnDefs.aFull;
					break;
				case Warnings.valid:
					serviceName = BGEntitiesServiceColumnDefs.BFull;
					break;
				case Warnings.edit:
					serviceName = BGEntitiesServiceColumnDefs.cFull;
					break;
				default:
					serviceName = null;
					break;
			}
			// Columns with any other name get no renderer and are always drawn by
			// RenderColumnInRow.
			if (serviceName == null) return;

			renderer = BGEntityCellRendererProvider.GetRenderer(meta.Name+"."+serviceName);
			rendererContext  = new BGEntityCellRendererContext(serviceName);
		}

		public override string ToString()
		{
			return column.Name;
		}

		public void Show(BGEntity entity)
		{
			// The disabled scope wraps both the renderer path and the default path.
			using (BGUsingEditor.DisableGUI(column.IsDisabled != null && column.IsDisabled(entity)))
			{
				if (renderer != null)
				{
					rendererContext.Entity = entity;
					rendererContext.Context = context;
					// Lets a custom renderer fall back to, or add to, the column's own drawing.
					rendererContext.RenderDefaultAction = () => RenderColumnInRow(entity);
					renderer.RenderCell(rendererContext);
				}
				else RenderColumnInRow(entity);
			}
		}

		private void RenderColumnInRow(BGEntity entity)
		{
			// UseGuiMethod decides between the overridable OnGui method and the Gui delegate set
			// on the column.
			if (column.UseGuiMethod)
			{
				column.OnGui(entity, context);
			}
			else
			{
				column.Gui(entity, context);
			}
		}

		public void Reset()
		{
			renderer?.Reset();
		}
	}
}
