/*
 * Drives the database window's two panes. The left pane shows the table list either as a flat list
 * or as a tree, chosen from the active view model in settings. The right pane shows the entity
 * view of the selected table. Both left views are built with callbacks into this class, so a pick
 * there goes through OnMetaSelect to ShowMeta, which disposes the old right view and builds a new
 * one through the table's manager. Select navigates to a row pointer across reverse-relation,
 * nested and plain tables, and To and From carry GUI state across resets.
 */
using System;
using UnityEngine;

// ReSharper disable PossibleNullReferenceException
namespace BansheeGz.BGDatabase.Editor
{
	public class BGSplitPaneDatabase : BGSplitPaneWithDelegates, BGRepoGuiState.Statable
	{
		public class MetaNotFoundException : Exception
		{
		}
		private readonly BGDatabaseLeftViewList listView;

		private readonly BGDatabaseLeftViewTree treeView;

		private BGMetaListViewModel viewModel;

		private Action<BGMetaEntity> onChange;


		/// <summary>
		/// Handlers are added and removed with a compare-and-swap loop. Combine or Remove builds a
		/// new delegate, and the loop retries until onChange was not replaced by another thread in
		/// between.
		/// </summary>
		public event Action<BGMetaEntity> OnChange
		{
			add
			{
				Action<BGMetaEntity> action = onChange;
				Action<BGMetaEntity> action2;
				do
				{
					action2 = action;
					Action<BGMetaEntity> value2 = (Action<BGMetaEntity>)Delegate.Combine(action2, value);
					action = global::System.Threading.Interlocked.CompareExchange(ref onChange, value2, action2);
				}
				while (action != action2);
			}
			remove
			{
				Action<BGMetaEntity> action = onChange;
				Action<BGMetaEntity> action2;
				do
				{
					action2 = action;
					Action<BGMetaEntity> value2 = (Action<BGMetaEntity>)Delegate.Remove(action2, value);
					action = global::System.Threading.Interlocked.CompareExchange(ref onChange, value2, action2);
				}
				while (action != action2);
			}
		}

		private bool IsList => LeftView.Delegate == listView.List;

		private bool IsTree => LeftView.Delegate == treeView.Tree;

		public override void Reset()
		{
			// The right view's state is captured before the reset and restored after it, but only
			// when that view is Statable.
			var state = RightView.Delegate is BGRepoGuiState.Statable ? new BGRepoGuiState() : null;
			(RightView.Delegate as BGRepoGuiState.Statable)?.To(state);

			// Only the left view currently shown is reset.
			if (IsList)
			{
				listView?.Reset();
			}

			if (IsTree)
			{
				treeView?.Reset();
			}

			RightView.Delegate?.Reset();

			if (state != null)
			{
				(RightView.Delegate as BGRepoGuiState.Statable)?.From(state);
			}
		}

		public override void Gui()
		{
			// The model is read again on each GUI pass, and the left view is swapped when its mode
			// no longer matches. A null model keeps the list but replaces a tree, since
			// AssignLeftView falls back to the list.
			viewModel = BGSettingsEditor.Model.MetaListViewModelActiveModel;
			if (LeftView.Delegate == null)
			{
				AssignLeftView();
			}
			else
			{
				if (IsList && viewModel != null && viewModel.ViewMode != BGSettingsEditorModel.ViewModeEnum.List)
				{
					AssignLeftView();
				}
				else
				{
					if (IsTree && (viewModel == null || viewModel.ViewMode != BGSettingsEditorModel.ViewModeEnum.Tree))
					{
						AssignLeftView();
					}
				}
			}

			try
			{
				base.Gui();
			}
			catch (MetaNotFoundException)
			{
				ShowMeta(BGId.Empty);
				BGEditorUtility.ExitGui();
			}
		}

		public BGSplitPaneDatabase()
		{
			// Both left views get the same callbacks. Their model getters both return viewModel.
			listView = new BGDatabaseLeftViewList(Recalculate, OnMetaSelect, GetCurrentMeta, ShowMeta, GetListViewModel);
			treeView = new BGDatabaseLeftViewTree(Recalculate, OnMetaSelect, GetCurrentMeta, ShowMeta, GetTreeViewModel);
		}

		private void Recalculate()
		{
			// The left view assignment is redone and both views are rebuilt, not only the one
			// shown.
			AssignLeftView();
			listView.Calculate();
			treeView.Calculate();
		}

		private void AssignLeftView()
		{
			// The list is the default: a null model or list mode gives the list, and any other
			// mode gives the tree.
			if (viewModel == null || viewModel.ViewMode == BGSettingsEditorModel.ViewModeEnum.List)
			{
				LeftView.Delegate = listView.List;
				return;
			}
			LeftView.Delegate = treeView.Tree;
		}

		private BGMetaEntity GetCurrentMeta()
		{
			var table = RightView.Delegate as BGTableEntities;
			if (table == null)
			{
				return null;
			}
			return table.Meta;
		}

		private void OnMetaSelect(BGMetaEntity meta)
		{
			// Unless IgnoreNavigation is set, the table being left is pushed onto the back history
			// and the forward history is cleared.
			if (!BGEntityNavigation.IgnoreNavigation)
			{
				var table = RightView.Delegate as BGTableEntities;
				if (table != null)
				{
					BGEntityNavigation.ClearForward();
					BGEntityNavigation.AddBack(table);
				}
			}
			RightView.Delegate?.Dispose();
			RightView.Delegate = null;

			if (meta != null)
			{
				ShowMeta(meta.Id);
			}

			// Drops keyboard focus held by a control of the disposed view.
			GUIUtility.keyboardControl = 0;
			if (meta != null)
			{
				onChange?.Invoke(meta);
			}
		}

		public void Select(BGEntityNavigation.RowPointer pointer)
		{
			var meta = pointer.GetMeta();
			if (meta == null)
			{
				throw new Exception(string.Format(BGLocalization.ViewYouCanNotSelectDeletedOrMissingEntitiesWithHavingMissingMeta, pointer.MetaId));
			}

			// The entity may be null, in which case the table is shown without a row selection.
			var entity = meta.GetEntity(pointer.EntityId);
			var reverse = pointer as BGEntityNavigation.ReverseRelationPointer;

			// Reverse-relation pointer: the top table, the relation field, the owner table and the
			// owner entity must all exist, or an exception names the missing one.
			if (reverse != null)
			{
				var reverseMeta = BGRepo.I.GetMeta(reverse.topMetaId);
				if (reverseMeta == null)
				{
					throw new Exception(string.Format(BGLocalization.ViewYouCanNotSelectDeletedOrMissingEntitiesWithHavingMissingMeta, reverse.topMetaId));
				}

				var relation = meta.GetField(reverse.relationId);
				if (relation == null)
				{
					throw new Exception(string.Format(BGLocalization.ViewYouCanNotSelectDeletedOrMissingEntitiesWithHavingMissingRelation, reverse.ownerMetaId, meta.Name));
				}

				var ownerMeta = BGRepo.I.GetMeta(reverse.ownerMetaId);
				if (ownerMeta == null)
				{
					throw new Exception(string.Format(BGLocalization.ViewYouCanNotSelectDeletedOrMissingEntitiesWithHavingMissingMeta, reverse.ownerMetaId));
				}

				var ownerEntity = ownerMeta.GetEntity(reverse.ownerEntityId);
				if (ownerEntity == null)
				{
					throw new Exception(string.Format(BGLocalization.ViewYouCanNotSelectDeletedOrMissingEntitiesWithHavingMissingOwner, reverse.ownerEntityId, reverseMeta.Name));
				}

				// Nested tables are not listed on the left, so their top-level owner is selected
				// there instead.
				var contract = reverseMeta as BGMetaNestedContract;
				if (contract != null)
				{
					reverseMeta = contract.TopLevelOwner;
				}

				//select metaItem in the left list
				if (!SelectInLeftView(reverseMeta))
				{
					return;
				}

				//right view
				if (RightView.Delegate != null)
				{
					// The right view is cast directly to an entity table. A compatible table
					// selects the row in place; otherwise the view is replaced by the relation
					// table of the owner entity.
					var table = (BGTableEntities)RightView.Delegate;
					if (table.CreatePointer().Compatible(pointer))
					{
						if (entity != null)
						{
							table.Select(entity);
						}
					}
					else
					{
						var revertTable = BGReverseRelationColumn.GetRelationTable((BGAbstractRelationI)relation, ownerEntity, RightView);
						RightView.Delegate = revertTable;
						if (entity != null)
						{
							revertTable.Select(entity);
						}
					}
				}
			}
			else
			{
				var nested = meta as BGMetaNestedContract;

				if (nested != null) //nested contract
				{
					var metaForSelection = meta;
					BGEntity owner = null;
					var nestedPointer = pointer as BGEntityNavigation.NestedPointer;
					if (nestedPointer != null)
					{
						owner = nestedPointer.GetOwner();
					}
					if (owner == null && entity != null)
					{
						// Without an owner from the pointer, the owner is read from the nested
						// table's owner relation at the entity's row index.
						owner = nested.OwnerRelation[entity.Index];
					}
					var nestedTemp = metaForSelection as BGMetaNestedContract;
					if (nestedTemp != null)
					{
						metaForSelection = nestedTemp.TopLevelOwner;
					}
					//select metaItem in the left list
					if (!SelectInLeftView(metaForSelection))
					{
						return;
					}

					if (owner != null && RightView.Delegate != null)
					{
						var table = RightView.Delegate as BGTableEntities;
						if (table != null)
						{
							// With no entity, the owner's nested table is opened with nothing
							// selected.
							if (entity == null)
							{
								var newTable = new BGTableNested(table.Context, owner, nested.OwnerRelation);
								RightView.Delegate = newTable;
							}
							else
							{
								if (table.CreatePointer().Compatible(pointer))
								{
									table.Select(entity);
								}
								else
								{
									// The owner is taken from the entity's own row, because the
									// pointer's owner may belong to a different table.
									var newTable = new BGTableNested(table.Context, nested.OwnerRelation[entity.Index], nested.OwnerRelation);
									RightView.Delegate = newTable;
									newTable.Select(entity);
								}
							}
						}
					}
				}
				else //basic table
				{
					if (!SelectInLeftView(meta))
					{
						return;
					}
					//right view
					if (RightView.Delegate != null)
					{
						var table = RightView.Delegate as BGTableEntities;
						if (table != null && table.CreatePointer().Compatible(pointer))
						{
							if (entity != null)
							{
								table.Select(entity);
							}
						}
						else
						{
							// An incompatible or missing table rebuilds the right view for this
							// table, then selects the row if the new view is an entity table.
							ShowMeta(meta.Id);
							var table1 = RightView.Delegate as BGTableEntities;
							if (table1 != null)
							{
								if (entity != null)
								{
									table1.Select(entity);
								}
							}
						}
					}
				}
			}

			// Fires with the pointer's own table, nested tables included, once the left selection
			// has succeeded.
			onChange?.Invoke(meta);
		}

		private bool SelectInLeftView(BGMetaEntity meta)
		{
			if (IsList)
			{
				return listView.Select(meta);
			}

			if (IsTree)
			{
				return treeView.Select(meta);
			}
			// False when neither the list nor the tree is the shown view.
			return false;
		}

		private void ShowMeta(BGId metaId)
		{
			RightView.Delegate?.Dispose();
			var meta = BGRepo.I.GetMeta(metaId);
			// A view is built only for a table still in its repo, not deleted and not nested.
			// Otherwise the right pane is left empty.
			RightView.Delegate = meta != null && meta.Repo.HasMeta(meta.Id) && !meta.IsDeleted && !(meta is BGMetaNestedContract) ? BGMetaManagerA.GetManager(meta.GetType()).GetEntityView(meta, new BGEntityViewContext(BGEntityViewContext.ModeEnum.Table, null, RightView)) : null;
		}

		public override float GetLeftWidth()
		{
			return BGSettingsEditor.Model.DatabaseLeftWidth;
		}

		public override void SetLeftWidth(float width)
		{
			BGSettingsEditor.Model.DatabaseLeftWidth = width;
			// The width is stored in settings and change listeners are notified.
			BGSettingsEditor.FireChange();
		}

		public void To(BGRepoGuiState state)
		{
			if (IsList)
			{
				listView?.To(state);
			}

			if (IsTree)
			{
				treeView?.To(state);
			}

			(RightView.Delegate as BGRepoGuiState.Statable)?.To(state);
		}

		public void From(BGRepoGuiState state)
		{
			if (LeftView != null && LeftView.Delegate == null)
			{
				// On restore, the left view is assigned only if there is none yet, the repo is ok
				// and the saved table id parses. That lets the list or tree take its part of the
				// state below.
				if (BGRepo.Ok && BGId.TryParse(state.DatabaseCurrentMetaId, out var _))
				{
					AssignLeftView();
				}
			}

			if (IsList)
			{
				listView?.From(state);
			}

			if (IsTree)
			{
				treeView?.From(state);
			}

			(RightView.Delegate as BGRepoGuiState.Statable)?.From(state);
		}

		/// <summary>
		/// Both getters hand the views the model read at the start of the last Gui call.
		/// </summary>
		private BGMetaListViewModel GetListViewModel() => viewModel;

		private BGMetaListViewModel GetTreeViewModel() => viewModel;
	}
}
