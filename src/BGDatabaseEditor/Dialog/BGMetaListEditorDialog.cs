/*
 * An editor table lists a meta list model's items (metas plus named separator headers) and lets
 * the user select, reorder, hide, show, add or remove separators, with a text filter and pager.
 * The Provider delegate filters the model's Metas by substring and then pages them, and the
 * columns read and edit those rows. Row actions that add or remove list items are stored in
 * OnChange2 and run only after base.Gui finishes drawing. Every edit ends in Flush, which saves
 * the model and calls OnChange. When the model is default, all editing controls are disabled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BansheeGz.BGDatabase.Editor;
using UnityEditor;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
	class BgTableViewMeta : BGTableView<BGMetaListModel.MetaListItemModel>
	{
		//can be ref as it's graphic object created by editor.
		//Will be destoyed on reload. Can't be readonly as should be null on reload
		private static        Texture2D                     _lightBlueTexture;
		private               BGPopup                       _parent;
		private               BGMetaListModel               _selectedmetaListModel;
		private readonly      BGTableSelection              _selection = new MetaSelection();
		public readonly       Action                   OnChange;
		public                Action                   OnChange2;
		private               BGEditorUtility.EditorFloatingEffect _effect;
		private               bool                          _forceError;
		private readonly BGPager<BGMetaListModel.MetaListItemModel> _pager;
		private string _filterStr;
		private int _pageSize;

		/// <summary>
		/// Lazily builds a 1x1 texture in SelectedRowColor and caches it in the static field so
		/// every instance shares it.
		/// </summary>
		private static Texture2D BgLightBlueTexture => BGEditorUtility.Texture1X1(ref _lightBlueTexture,
			() => BGEditorPrefs.SelectedRowColor);

		public BGPopup Parent
		{
			set
			{
				// Only an already created effect is retargeted; a later Effect() call picks up
				// _parent directly.
				if (_effect != null && _effect.Window != value)
				{
					_effect.Window = value;
				}

				_parent = value;
			}
		}

		public BGMetaListModel Data
		{
			get { return _selectedmetaListModel; }
			set
			{
				_selectedmetaListModel = value;
				// Selection holds item ids from the previous model, so it is reset whenever the
				// model is swapped.
				_selection.Clear();
			}
		}

		private BGEditorUtility.EditorFloatingEffect Effect()
		{
			// Created on first use with the parent current at that moment, as an error-style
			// floating message.
			return _effect ?? (_effect = new BGEditorUtility.EditorFloatingEffect(_parent, "", 0.6f) { Error = true });
		}

		public BgTableViewMeta(Action wasChanged, BGMetaListModel meta) :
			base((string) null,
				null)
		{
			_selectedmetaListModel = meta;
			OnChange               =  wasChanged;
			// The pager keeps its page size in _pageSize through the getter and setter pair,
			// starting at 20 rows.
			_pager = new BGPager<BGMetaListModel.MetaListItemModel>(() => _selectedmetaListModel.Metas.Count, null)
			{
				SizeGetter = ()=>_pageSize,
				SizeSetter = i=>_pageSize = i,
				PageSize = 20
			};
			Provider = () =>
			{
				// Filtering runs before paging, so pages are cut from the matching rows only.
				var list = _selectedmetaListModel.Metas;
				if (!string.IsNullOrEmpty(_filterStr))
				{
					list = list.Where(Match).ToList();
				}

				list = _pager.Filter(list);
				return list;
			};
			InitColumns();
		}

		/// <summary>
		/// Case-sensitive ordinal substring test; a separator with a null name never matches, and
		/// metas are matched by Meta.Name.
		/// </summary>
		private bool Match(BGMetaListModel.MetaListItemModel el)
		{
			if (el.IsSeparator)
			{
				return el.SeparatorName != null && el.SeparatorName.IndexOf(_filterStr, StringComparison.Ordinal) != -1;
			}
			return el.Meta.Name.IndexOf(_filterStr, StringComparison.Ordinal) != -1;	
		}

		protected override void OnHeaderDraw()
		{
            GUILayout.Space(2);
			BGEditorUtility.Horizontal(new GUIStyle(BGStyle.TableBack) { padding = new RectOffset(0, 0, 0, 0) }, () =>
			{
				BGEditorUtility.Label(@"Selected objects:", GUILayout.Height(18));
				BGEditorUtility.Label(_selection.Count.ToString(), GUILayout.Height(18), GUILayout.MinWidth(20));
				// All selection, move and visibility buttons are greyed out for the default model.
				using (BGUsingEditor.DisableGUI(_selectedmetaListModel.IsDefault))
				{
					if (GUILayout.Button("All", BGStyle.Button, GUILayout.Height(18)))
					{
						foreach (var meta in _selectedmetaListModel.Metas)
						{
							_selection.Add(meta);
						}
					}

					if (GUILayout.Button("None", BGStyle.Button, GUILayout.Height(18)))
					{
						_selection.Clear();
					}

					GUILayout.Space(4);

					if (GUILayout.Button("", BGStyle.ButtonMoveUp, GUILayout.Height(18)))
					{
						Move(true);
					}

					if (GUILayout.Button("", BGStyle.ButtonMoveDown, GUILayout.Height(18)))
					{
						Move(false);
					}

					if (GUILayout.Button("Hide", BGStyle.Button, GUILayout.Height(18)))
					{
						Hide(true);
					}

					if (GUILayout.Button("Show", BGStyle.Button, GUILayout.Height(18)))
					{
						Hide(false);
					}

				}
			});
		}

		private void Hide(bool value)
		{
			// Separators are skipped, so they can never be hidden even when selected.
			foreach (var metaListItem in _selectedmetaListModel.Metas)
			{
				if (_selection.IsSelected(metaListItem) && !metaListItem.IsSeparator)
				{
					metaListItem.Hidden = value;
				}
			}

			Flush();
		}
		
		protected override void AdditionalHeader()
		{
			BGEditorUtility.Horizontal(new GUIStyle(BGStyle.TableBack) { padding = new RectOffset(0, 0, 1, 1) }, () =>
			{
				GUILayout.Label("Filter", BGStyle.Editor_label);
				_filterStr = GUILayout.TextField(_filterStr, BGStyle.Editor_textField, GUILayout.Width(60));
				if (GUILayout.Button("", string.IsNullOrEmpty(_filterStr) ? BGStyle.ButtonClearFilter : BGStyle.ButtonClearFilterActive,
					BGEditorUtility.MinRowHeightOption))
				{
					_filterStr = "";
				}

				GUILayout.Space(4);
				
				_pager.Gui();
				
				GUILayout.FlexibleSpace();
			});
		}

		/// <summary>
		/// Moves every selected item one slot up or down, refusing the whole move if any selected
		/// item is already at the edge, so no swap can go out of range.
		/// </summary>
		private void Move(bool up)
		{
			//no items selected
			if (_selection.Count == 0)
			{
				Hello(up ? "Can't move: No item selected" : "Can't move: No item selected");
				return;
			}

			var indexes = new List<int>(_selection.Count);

			var min = int.MaxValue;
			var max = -1;
			foreach (var id in _selection.Selected)
			{
				// Selected ids that are no longer in the list are ignored.
				var index = _selectedmetaListModel.Metas.FindIndex(meta => meta.Id == id);
				if (index != -1)
				{
					if (min > index)
					{
						min = index;
					}

					if (max < index)
					{
						max = index;
					}

					indexes.Add(index);
				}
			}			
			
			//nothing selected - nothing changed
			if (indexes.Count == 0)
			{
				return;
			}

			if (up)
			{
				if (min == 0)
				{
					Hello(@"Can't move up: First item selected");
					return;
				}
			}
			else
			{
				if (max == _selectedmetaListModel.Metas.Count - 1)
				{
					Hello(@"Can't move down: Last item selected");
					return;
				}
			}
			
			// Order matters: for up, indexes 2 and 3 sort to [2,3]; 2 swaps with 1, then 3 swaps
			// with 2, so the block shifts up intact. For down, [3,2] swaps 3 with 4 first, then 2
			// with 3.
			indexes.Sort();
			if (!up)
			{
				indexes.Reverse();
			}
			
			var metas = _selectedmetaListModel.Metas;
			foreach (var index in indexes)
			{
				var meta = metas[index];
				if (up)
				{
					metas[index]     = metas[index - 1];
					metas[index - 1] = meta;
				}
				else
				{
					metas[index]     = metas[index + 1];
					metas[index + 1] = meta;
				}
			}

			Flush();
			// Ends the current GUI pass so the table is not drawn further with the reordered list.
			BGEditorUtility.ExitGui();
		}

		private void Hello(string message)
		{
			// Only queues the message; Gui starts the effect at the mouse position on its next
			// call.
			Effect().Message = message;
			_forceError      = true;
		}

		private void InitColumns()
		{
			//service column - no delete
			Add(new Column("#")
			{
				IsServiceColumn = true,
				GetWidth        = () => BGEditorUtility.MinRowHeight,
				Tooltip         = () => "Selected",
				Gui             = (meta, ctx) => { _selection.ColumnGui(meta, ctx,ctx.ColumnIndex == ctx.ColumnsCount-1); },
				IsDisabled      = _ => _selectedmetaListModel.IsDefault
			}, -1);

			// Separator names are editable; meta rows show the meta name read-only.
			Add(new ColumnString("Name", meta => meta.IsSeparator? meta.SeparatorName: ((BGMetaObject)meta.Meta).Name,(meta,str) => {meta.SeparatorName = str;Flush();})
			{
				IsDisabled     = meta => _selectedmetaListModel.IsDefault || !meta.IsSeparator,
				GetWidth        = () => 300
			}, -1);

			// Shows unchecked for separators and for the default model, whatever the stored flag
			// is.
			Add(new ColumnBool("Hidden", meta => !_selectedmetaListModel.IsDefault && !meta.IsSeparator && meta.Hidden,
				(meta, value) =>
				{
					meta.Hidden = value;
					Flush();
				})
			{
				IsDisabled = _ => _selectedmetaListModel.IsDefault || _.IsSeparator, 
				GetWidth = () => 50
			}, -1);

			Add(new ColumnWithButton("Add",
				() => BGStyle.CellButtonLB,
				_ => @"Add",
				delegate (BGMetaListModel.MetaListItemModel meta)
				{
					// Deferred so the list is not changed while rows are being drawn; the new
					// "Header" separator goes directly above the clicked meta, found by its
					// Meta.Id.
					OnChange2 = () =>
					{
						var currentMeta = meta.Meta;
						var metaListItems = _selectedmetaListModel.Metas;
						var index = metaListItems.FindIndex(_meta =>!_meta.IsSeparator && _meta.Meta.Id == currentMeta.Id);
						metaListItems.Insert(index, new BGMetaListModel.MetaListItemModel("Header"));
						Flush();
					};
				})
			{
				IsDisabled = _ => _selectedmetaListModel.IsDefault || _.IsSeparator, 
				GetWidth = () => 100
			}, -1);

			Add(new ColumnWithButton("", () => BGStyle.ButtonDelete,
				_ => @"", meta =>
				{
					// Delete is enabled only for separator rows, so metas themselves cannot be
					// removed here.
					OnChange2 = () =>
					{
						_selectedmetaListModel.Metas.Remove(meta);
						Flush();
					};
				})
			{
				IsDisabled = _ => _selectedmetaListModel.IsDefault || !_.IsSeparator, 
				GetWidth = () => BGEditorUtility.MinRowHeight
			}, -1);

			//cells drawing
			for(int i = ColumnCount, j = 1; j<i ; j++)
			{
				// Starts at 1 to skip the selection column, adding the highlight overlay to each
				// other column.
				GetColumn(j).AddGui(CellGui);
			}
		}

		public override void Gui()
		{
			base.Gui();

			// Runs the queued structural change once drawing is done, clears it so it runs only
			// once, then aborts the pass.
			if (OnChange2 != null)
			{
				//so we don't change the data while in gui
				OnChange2();
				OnChange2 = null;
				BGEditorUtility.ExitGui();
			}
			
			// The flag is cleared before starting, so one message starts the effect once.
			if (_forceError)
			{
				_forceError = false;
				Effect().Start(Event.current.mousePosition);
			}
			_effect?.Process();
		}
		
		private void Flush()
		{
			// Saves the model first so the OnChange listeners see the updated state.
			_selectedmetaListModel.Flush();
			OnChange();
		}

		//let's paint additional row - light blue if it's selected
		private void CellGui(BGMetaListModel.MetaListItemModel meta, BGFieldViewContext ctx)
		{
			// Paints a translucent-style overlay over the cell just drawn, only for selected rows.
			if (!_selection.Selected.Contains(meta.Id))
			{
				return;
			}

			GUI.DrawTextureWithTexCoords(ctx.LastRect,
				BgLightBlueTexture, new Rect(0, 0, 1, 1));
		}

		/// <summary>
		/// Adds nothing to BGTableSelection.
		/// </summary>
		private class MetaSelection : BGTableSelection
		{
		}
	}
}
