/*
 * Shows the entities of one meta as a table with an index column, an optional id column and one
 * column per field that has a field manager. Every cell ends with TdDecorate, which highlights the
 * selected entity, selects an entity on a mouse press inside its cell and then calls the optional
 * FieldDecorator. Header clicks go to an entity sorter; when the sorter reports a change, the
 * table resets and the current GUI pass is abandoned.
 */
using System;
using UnityEditor;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
	public partial class BGEntityListTable : BGTableView<BGEntity>
	{
		public enum ColumnType
		{
			//field
			Field,

			//id
			Id,

			//index
			Index

		}

		private partial class FieldColumn : BGTableView<BGEntity>.Column
		{
			private readonly BGEntityListTable table;
			private readonly BGField field;
			private readonly BGFieldManagerA manager;
			private readonly bool editable;
			private float width;
			

			/// <summary>
			/// Editable columns draw the manager's editor; read-only ones draw the same editor with
			/// the GUI disabled.
			/// </summary>
			public override void OnGui(BGEntity row, BGFieldViewContext context)
			{
				if (editable)
				{
					manager.Edit(viewContext, field, row, context);
				}
				else
				{
					using (BGUsingEditor.DisableGUI())
					{
						//Here is the thing. inline resource manager uses texture to show value, we do not want that. 
						if (manager is BGFieldManagerInlinedI)
						{
							GUILayout.Label(field.ToString(row.Index), BGStyle.CellLB, context.Options);
						}
						else
						{
							manager.Edit(viewContext, field, row, context);
						}
					}
				}
				// Runs after the cell is drawn so context.LastRect holds that cell's rectangle.
				TdDecorate(table, context.LastRect, row, field, ColumnType.Field);
			}
		}
		
		private readonly BGEntityTableSorter sorter;
		public Action<BGEntity> OnSelect;
		private BGEntity selected;
		/// <summary>
		/// Column widths are kept here and exposed through each column's GetWidth and SetWidth
		/// delegates.
		/// </summary>
		private float indexWidth = 26, idWidth = 50;

		public Action<Rect, BGEntity, BGField, ColumnType> FieldDecorator;

		private static Texture2D s_Active;
		/// <summary>
		/// A lazily created 1x1 overlay texture: translucent blue (alpha 0.1) on the light skin,
		/// translucent white (alpha 0.2) on the dark skin; any other skin throws.
		/// </summary>
		private static Texture2D S_Active => BGEditorUtility.Texture1X1(ref s_Active, () =>
		{
			switch (BGStyle.GuiSkin)
			{
				case BGGuiSkin.Light:
					return new Color(0.00f, 0.00f, 1.00f, 0.1f);
				case BGGuiSkin.Dark:
					return new Color(1f, 1f, 1f, 0.2f);
				default:
					throw new ArgumentOutOfRangeException(va.apa.ez());
			}
		});
		

		public BGEntity Selected
		{
			get => selected;
			// Assigning always raises OnSelect, even when the same entity is assigned again.
			set
			{
				selected = value;
				OnSelect?.Invoke(value);
			}
		}

		public BGEntityTableSorter Sorter => sorter;
        
		//context here only to provide access to fake history manager?
		private static readonly BGEntityViewContext viewContext = new BGEntityViewContext(BGEntityViewContext.ModeEnum.Table);

		public BGEntityListTable(BGMetaEntity meta, bool addId = false, bool editable = false) : base()
		{
			UseScrollView = true;
			sorter = new BGEntityTableSorter(meta);

			//build td's
			Add(new Column(va.apa.U())
			{
				GetWidth = () => indexWidth, 
				SetWidth = width => indexWidth = width,
				Gui = (entity, context) =>
				{
					using (BGUsingEditor.DisableGUI())
					{
						GUILayout.Label(entity.Index.ToString() ?? va.apa.K(), BGStyle.CellLB, context.Options);
					}

					TdDecorate(this, context.LastRect, entity, null, ColumnType.Index);
				}
			});
			if (addId)
			{
				Add(new Column(va.apa.co())
				{
					GetWidth = () => idWidth, 
					SetWidth = width => idWidth = width,
					Gui = (entity, context) =>
					{
						using (BGUsingEditor.DisableGUI())
						{
							GUILayout.Label(entity.Id.ToString() ?? va.apa.K(), BGStyle.CellLB, context.Options);
						}

						TdDecorate(this, context.LastRect, entity, null, ColumnType.Id);
					}
				});
			}

			// A field type with no manager is logged and gets no column, so the column count can
			// be less than the field count.
			meta.ForEachField(field =>
			{
				var manager = BGFieldManagerA.GetManager(field.GetType(), true);
				if (manager == null)
				{
					Debug.Log(BGUtil.Format(va.apa.IT(), field.GetType(), field.Name));
					return;
				}

				Add(new FieldColumn(this, field, manager, editable));
			});
		}

		private static void TdDecorate(BGEntityListTable table, Rect lastRect, BGEntity e, BGField field, ColumnType columnType)
		{
			// The highlight is only painted during repaint events, on top of the already drawn
			// cell.
			if (table.Selected != null && table.Selected.Equals(e) && BGEditorUtility.EventIsRepaint)
			{
				GUI.DrawTexture(lastRect, S_Active);
			}

			// Only the cell under the pointer gets this check true, so one press selects one
			// entity.
			if (Event.current.type == EventType.MouseDown &&  lastRect.Contains(Event.current.mousePosition))
			{
				table.Selected = e;
			}

			// The field argument is null and columnType tells Index or Id apart for the non-field
			// columns.
			table.FieldDecorator?.Invoke(lastRect, e, field, columnType);
		}

		protected override void OnHeaderClick(int index)
		{
			var res = Sorter.OnHeaderClick(GetColumn(index));

			if (!res)
			{
				return;
			}

			// Reset runs before ExitGui, because ExitGui ends the current GUI pass and the new row
			// order only shows on the next one.
			Reset();
			BGEditorUtility.ExitGui();
		}

		/// <summary>
		/// Falls back to the base header style when the sorter has no style for that column.
		/// </summary>
		protected override GUIStyle GetTableHeaderStyle(int index) => Sorter.GetTableHeaderStyle(GetColumn(index)) ?? base.GetTableHeaderStyle(index);
	}

}
