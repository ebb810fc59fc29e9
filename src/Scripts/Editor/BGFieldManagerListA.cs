/*
 * Base for field managers whose value is a list, shown in the table as a button that opens a popup
 * of the items. The button text and empty state come from the stored list. The popup is a cached
 * InternalView: a paged table with an index column, a remove column and an editable value column.
 * Each edit changes the stored list and assigns it back through the field indexer, after marking
 * the field as last updated.
 */
using System;
using System.Collections.Generic;
using UnityEditor;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
	public abstract class BGFieldManagerListA<T>:BGFieldManagerWithButtonA
	{
		
		protected override Vector2 PopupSize => new Vector2(428, 300);
		protected override string WindowKey => "BGFieldManagerList";
		protected virtual bool UseCustomGui => false;

		private InternalView internalView;


		protected override string GetButtonText(BGField field, BGEntity entity, BGFieldViewContext fieldContext)
		{
			if (field.CustomStringFormatSupported) return BGUtil.ToString(field, entity.Index);
			var value = ((BGFieldContract<List<T>>) field)[entity.Index];
			return BGEditorUtility.GetButtonText(value, item => item?.ToString());
		}

		protected override bool HasValue(BGField field, BGEntity entity)
		{
			var value = ((BGFieldContract<List<T>>) field)[entity.Index];
			return value != null && value.Count > 0;
			
		}

		protected override void PopupGui(BGEntity entity, BGField field)
		{
			var fieldT = (BGFieldContract<List<T>>) field;

			// The view is rebuilt only when the entity or field changes, so the pager position
			// survives repaints of the same cell.
			if (internalView==null || !internalView.IsFor(entity, fieldT)) internalView=new InternalView(entityContext, entity, fieldT, UseCustomGui, Show, CustomGui) ;
			
			internalView.Ui(popup);
			
		}


		private class InternalView: BGTableView<ListItemValue>
		{
			private float listHeight;

			private readonly BGEntityViewContext entityContext;
			private readonly BGFieldContract<List<T>> fieldT;
			private readonly BGEntity entity;
			private readonly List<ListItemValue> listData= new List<ListItemValue>();
			private readonly BGTableView<ListItemValue>.Column column;
			private readonly BGPager<T> pager;
			
			protected override void AdditionalHeader()
			{
				BGEditorUtility.Horizontal(new GUIStyle(BGStyle.TableBack){padding =new RectOffset(0,0,1,1)}, ()=>
				{
					pager.Gui();
					GUILayout.FlexibleSpace();
				});
			}

			public InternalView(BGEntityViewContext entityContext, BGEntity entity, BGFieldContract<List<T>> fieldT,
				bool useCustomGui,
				Func<T, BGFieldViewContext, T> show, Func<BGFieldViewContext, BGEntity, BGField, ListItemValue,  bool> customGui)
			{
				this.entityContext = entityContext;
				this.fieldT = fieldT;
				this.entity = entity;

				// The pager takes its item count from Fill.
				pager = new BGPager<T>(Fill);

				column = new BGTableView<ListItemValue>.Column("", "Item value",
					(value, context) =>
					{
						GUILayout.Label(new GUIContent(value.Index.ToString() ?? "", value.Index + ""), BGStyle.CellLB, context.Options);                        
					}
				)
				{
					OnGetWidth = () => BGEditorUtility.MinRowHeight * 3
				};
				AddColumn(column);
				highOffset = BGEditorUtility.MinRowHeight * 3;

				var column2 = new BGTableView<ListItemValue>.Column("", "Action",
					(ListItemValue value, BGFieldViewContext context) =>
					{
						// Deletes the item at its absolute list index, then assigns the list back
						// so the change passes through the field's setter.
						if (!GUILayout.Button("", BGStyle.RemoveNullableLB, context.Options)) return;
						entityContext.SetLastUpdatedFieldId(fieldT.Id);
						var list = fieldT[entity.Index];
						list.RemoveAt(value.Index);
						fieldT[entity.Index] = list;

					},
					value => true
				)
				{
					OnGetWidth = () => BGEditorUtility.MinRowHeight
				};

				AddColumn(column2);

				AddColumn(new BGTableView<ListItemValue>.Column("", "Item value",
						(value, context) =>
						{
							var val = value.Value;
							var newVal = show(val, context);

								// An unchanged value returns early, so the stored list is written
								// only when an item is edited.
								if (Equals(val, newVal)) return;

								entityContext.SetLastUpdatedFieldId(fieldT.Id);
								var list = fieldT[entity.Index];
								list[value.Index] = newVal;
								fieldT[entity.Index] = list;
							}

                
						)
					{                
						OnGetWidth = () => listHeight, 
						Grow = true
					
                    
					});
				
			}

			public bool IsFor(BGEntity e, BGFieldContract<List<T>> t)
			{
				return t==fieldT && e== entity;
			}

			public void Ui(EditorWindow popup)
			{
				
				var list = fieldT[entity.Index];
				//reset page, if needed
				if (!BGUtil.IsEmpty(list) && list.Count < pager.Page * pager.PageSize) pager.Page = 0; 
				var rect = popup.position;
				var previous = new Vector2(rect.width, rect.height);


				// Popup width is the index column, the remove column, three more row heights and a
				// 20 pixel margin.
				var minSize = column.GetWidth() + BGEditorUtility.MinRowHeight + BGEditorUtility.MinRowHeight*3+20;
				Gui();

				//width of this part is dynamic
				if (Math.Abs(previous.x - minSize) > .1)
				{
					previous.x = minSize;
					popup.maxSize = previous;
					popup.minSize = popup.maxSize;
				}
			}

			public override int Fill()
			{
				var list = fieldT[entity.Index];
				return BGUtil.IsEmpty(list) ? 0 : list.Count;
			}

			protected override List<ListItemValue> GetFilteredData()
			{
				listData.Clear();
				var list = fieldT[entity.Index];	
				if(BGUtil.IsEmpty(list)) return listData;

				list = pager.Filter(list);
				
				// Each item's Index is the page offset plus its position in the list from
				// pager.Filter, so page 2 of size 10 starts at 20. The remove and edit columns use
				// it to address the full stored list.
				var index = pager.Page * pager.PageSize;
				
				for (var i = 0; i < list.Count; i++)
				{
					var val = list[i];					
					listData.Add(new ListItemValue(val, index+i));
				}
				return listData;
			}
		}

		protected class ListItemValue
		{
			public readonly T Value;
			public readonly int Index;

			public ListItemValue(T value, int index)
			{
				Value = value;
				Index = index;
			}
		}

		protected virtual bool CustomGui(BGFieldViewContext context, BGEntity entity, BGField field, ListItemValue value)
		{
			throw new NotImplementedException("Oops !");
		}

		/// <summary>
		/// Subclasses must override this: the item value column calls it for each visible item, and
		/// the base throws.
		/// </summary>
		protected virtual T Show(T value, BGFieldViewContext fieldContext)
		{
			throw new NotImplementedException("Oops !");
		}
	}			
}
