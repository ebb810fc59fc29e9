using System;
using System.Collections.Generic;
using UnityEditor;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
	///<summary>See interface for entity</summary>
	public static class BGEntityNavigation
	{
		public enum EffectOrigin
		{
			Buttons,
			TableRelation,
			Inspector,
			RefField
		}

		/// <summary>
		/// A single shared effect is used. currentEffect records which origin started it, so only
		/// that origin's ProcessEffect draws it.
		/// </summary>
		private static readonly BGEditorUtility.EditorFloatingEffect NoEntityEffect = new BGEditorUtility.EditorFloatingEffect(null, "", 0.8f);
		private static EffectOrigin currentEffect;
		/// <summary>
		/// Each history list holds at most 10 entries.
		/// </summary>
		private const int Capacity = 10;
		private static readonly List<RowPointer> Back = new List<RowPointer>();
		private static readonly List<RowPointer> Forward = new List<RowPointer>();

		private static bool wantRepaintList;

		private static bool ignoreNavigation;

		///<summary>if true, all calls to BGEntityNavigation.Navigate/AddBack/AddForward will not do anything</summary>
		public static bool IgnoreNavigation {
			get { return ignoreNavigation; }
			set { ignoreNavigation = value; }
		}

		/// <summary>navigate Inspectors to specified pointer</summary>
		/// <param name="pointer">pinter to navigate to</param>
		/// <param name="origin">navigation source. This information is used to show from where user got error message</param>
		public static void Navigate(RowPointer pointer, EffectOrigin origin)
		{
			try
			{
				// Thrown so the failure reaches the user through the same floating message as
				// other errors.
				if (!BGRepoWindow.Active) throw new Exception("Database Editor Inspector is not active");

				//1. switch to database tab
				var tabbedView = BGRepoWindow.Instance.TabbedView;
				// Selection happens on the database tab, so the view switches there first.
				if (tabbedView.SelectedTab != 0) tabbedView.SelectedTab = 0;

				//2. navigate
				tabbedView.PaneDatabase.Select(pointer);
			}
			catch (Exception e)
			{
				//effect
				ShowEffect("Can't navigate,  " + (string.IsNullOrEmpty(e.Message) ? "unknown error" : e.Message), origin);
			}

			// The window repaints whether or not navigation succeeded, so the error effect is
			// shown.
			BGRepoWindow.RepaintInstance();
		}


		/// <summary>Add navigation pointer to Back histoty</summary>
		/// <param name="metaId">target meta</param>
		/// <param name="entityId">target entity</param>
		public static void AddBack(BGId metaId, BGId entityId)
		{
			AddBack(new RowPointer(metaId, entityId));
		}

		/// <summary>Add navigation pointer to Back histoty</summary>
		/// <param name="pointer">target</param>
		public static void AddBack(RowPointer pointer)
		{
			if (BGEditorPrefs.IgnoreNavigationHistoryWithoutEntity)
				if (pointer.EntityId.IsEmpty) return;
			// The top of Back is the last element. A pointer compatible with the current top is
			// not added. Plain rows compare by table only, so visiting rows A then B of one table
			// keeps only A.
			if (Back.Count > 0 && Back[Back.Count - 1].Compatible(pointer)) return;
			// When the list is full, the oldest entry (index 0) is dropped.
			if (Back.Count >= Capacity) Back.RemoveAt(0);
			Back.Add(pointer);
		}


		/// <summary>Add navigation pointer to Forward histoty</summary>
		/// <param name="metaId">target meta</param>
		/// <param name="entityId">target entity</param>
		public static void AddForward(BGId metaId, BGId entityId)
		{
			AddForward(new RowPointer(metaId, entityId));
		}

		/// <summary>Add navigation pointer to Forward histoty</summary>
		/// <param name="pointer">target</param>
		public static void AddForward(RowPointer pointer)
		{
			if (BGEditorPrefs.IgnoreNavigationHistoryWithoutEntity)
				if (pointer.EntityId.IsEmpty) return;
			// The top of Forward is index 0, and new entries are inserted at the front.
			if (Forward.Count > 0 && Forward[0].Compatible(pointer)) return;
			if (Forward.Count >= Capacity) Forward.RemoveAt(0);
			Forward.Insert(0, pointer);
		}

		/// <summary>Clear Forward histoty</summary>
		public static void ClearForward()
		{
			Forward.Clear();
		}

		///<summary>navigate from history buttons without rebuilding forward/backward stacks</summary>
		private static void Navigate(RowPointer pointer)
		{
			// Runs with ignoreNavigation set, so a jump taken from history does not itself get
			// pushed onto history.
			DisableNavigation(true, () => Navigate(pointer, EffectOrigin.Buttons));
		}

		///<summary>useful for navigation with no rebuilding forward/backward stacks</summary>
		public static void DisableNavigation(Boolean condition, Action action)
		{
			if (!condition)
			{
				action();
				return;
			}

			// The previous value is restored in finally, so nested calls and exceptions leave the
			// flag as it was.
			var old = ignoreNavigation;
			ignoreNavigation = true;
			try
			{
				action();
			}
			finally
			{
				ignoreNavigation = old;
			}
		}


		///<summary>show 'Back/Forward' navigation controls</summary>
		/// <param name="table">table to backup if there would be a need to rebuild forward/back lists.<br/>To calculate backup table, you can use table.Repo.GetTablePointer(BGTable)</param>
		public static void Gui(BGTableEntities table)
		{
			if (BGEditorPrefs.DisableNavigationButtons) return;


			//back/forward navigation disables button
			if (BGEditorUtility.EventIsRepaint)
				if (wantRepaintList)
				{
					wantRepaintList = false;
					GUIUtility.ExitGUI();
				}


			using (BGUsingEditor.DisableGUI(Back.Count == 0))
			{
				//back button
				if (GUILayout.Button(
					new GUIContent("", Back.Count > 0 ? "Back: " + Back[Back.Count - 1].TargetToString() : ""),
					BGStyle.NavBack, BGEditorUtility.GetOptions(24, 18)))
				{
					// The current table goes onto Forward before popping Back, so Forward can
					// return to it.
					AddForward(table);
					if (Back.Count > 0)
					{
						var pointer = Back[Back.Count - 1];
						Back.RemoveAt(Back.Count - 1);
						Navigate(pointer);
					}
				}

				//back menu
				if (GUILayout.Button("", BGStyle.NavMore, BGEditorUtility.GetOptions(8, 18)))
				{
					var menu = new GenericMenu();
					// The menu lists the newest entry first.
					for (var i = Back.Count - 1; i >= 0; i--)
					{
						// The closure needs its own copy, because the for variable is shared by
						// all iterations.
						var index = i;
						var pointer = Back[index];
						menu.AddItem(PointerToString(pointer), false,
							() =>
							{
								//remove everything after target
								AddForward(table);
								// Back [a,b,c,d] with target b, current table T: Forward becomes
								// [c,d,T], then b, c and d are removed, leaving Back [a].
								for (var ii = Back.Count - 1; ii > index; ii--) AddForward(Back[ii]);
								// Removal runs from the end so the remaining indices stay valid.
								for (var ii = Back.Count - 1; ii >= index; ii--) Back.RemoveAt(ii);

								//set current left/right lists
								Navigate(pointer);

								wantRepaintList = true;
							});
					}

					menu.ShowAsContext();
				}
			}

			GUILayout.Space(1);

			using (BGUsingEditor.DisableGUI(Forward.Count == 0))
			{
				//forward button
				if (GUILayout.Button(
					new GUIContent("", Forward.Count > 0 ? "Forward: " + Forward[0].TargetToString() : ""),
					BGStyle.NavForward, BGEditorUtility.GetOptions(24, 18)))
				{
					AddBack(table);
					if (Forward.Count > 0)
					{
						var pointer = Forward[0];
						Forward.RemoveAt(0);
						Navigate(pointer);
					}
				}

				//forward menu
				if (GUILayout.Button("", BGStyle.NavMore, BGEditorUtility.GetOptions(8, 18)))
				{
					var menu = new GenericMenu();
					for (var i = 0; i < Forward.Count; i++)
					{
						var index = i;
						var pointer = Forward[index];
						menu.AddItem(PointerToString(pointer), false,
							() =>
							{
								//remove everything before target
								AddBack(table);
								// Forward [a,b,c] with target c: T, a and b are appended to Back
								// in that order, and Forward ends empty.
								for (var ii = 0; ii < index; ii++) AddBack(Forward[ii]);
								// Removal runs from the highest index down so the lower indices
								// stay valid.
								for (var ii = index; ii >= 0; ii--) Forward.RemoveAt(ii);

								//set current left/right lists
								Navigate(pointer);

								wantRepaintList = true;
							});
					}

					menu.ShowAsContext();
				}
			}


			GUILayout.Space(1);
		}

		///<summary>see Gui()</summary>
		public static void AddForward(BGTableEntities table)
		{
			AddForward(table.CreatePointer());
		}

		///<summary>see Gui()</summary>
		public static void AddBack(BGTableEntities table)
		{
			AddBack(table.CreatePointer());
		}


		private static GUIContent PointerToString(BGEntityPointer tableEntity)
		{
			var name = "";

			//meta
			var meta = tableEntity.GetMeta();
			if (meta != null) name += meta.Name;

			//entity
			var entity = tableEntity.GetEntity();
			if (entity != null) name = name + " [" + BGEditorUtility.GetEntityName(entity) + "]";

			return new GUIContent((name.Length > 0) ? name : "no meta");
		}

		///<summary>process what should be draw after some unsuccessful navigation</summary>
		public static void ProcessEffect(EffectOrigin origin)
		{
			if (currentEffect != origin) return;
			NoEntityEffect.Process();
		}

		///<summary>returns true if button has been clicked</summary>
		/// <param name="targetMeta">target meta to navigate to, if any</param>
		/// <param name="origin">navigation source. This information is used to show from where user got error message</param>
		public static bool OnNavigationButtonPressed(BGMetaEntity targetMeta, EffectOrigin origin)
		{
			if (BGEditorPrefs.DisableRightClickNavigation) return false;
			// Only the right mouse button navigates. A return of true tells the caller the click
			// was used for navigation.
			if (Event.current.button != 1) return false;

			if (targetMeta == null)
				ShowEffect("Can't navigate. Table relation is empty", origin);
			else
				Navigate(new RowPointer(targetMeta.Id), origin);
			return true;
		}

		///<summary>returns true if button has been clicked</summary>
		/// <param name="targetEntity">target entity to navigate to, if any</param>
		/// <param name="origin">navigation source. This information is used to show where 'no entity' error message comes from</param>
		public static bool OnNavigationButtonPressed(BGEntity targetEntity, EffectOrigin origin)
		{
			if (BGEditorPrefs.DisableRightClickNavigation) return false;
			if (Event.current.button != 1) return false;

			if (targetEntity == null)
				ShowEffect("Can't navigate. Entity not is empty", origin);
			else
				Navigate(GetPointer(targetEntity), origin);

			return true;
		}

		///<summary>Show no-entity error message</summary>
		/// <param name="message">message to show</param>
		/// <param name="origin">navigation source. This information is used to show where 'no entity' error message comes from</param>
		private static void ShowEffect(string message, EffectOrigin origin)
		{
			// Without a current event there is no mouse position to anchor the message, so nothing
			// is shown.
			if (Event.current == null) return;
			currentEffect = origin;
			NoEntityEffect.Window = EditorWindow.focusedWindow;
			NoEntityEffect.Message = message;
			NoEntityEffect.Start(Event.current.mousePosition);
		}

		/// <summary>calculate a pointer representing this entity</summary>
		public static RowPointer GetPointer(BGEntity entity)
		{
			//if meta is nested (entity can be modified directly by confguration panel), we need last pressed position
			//in some sense, it can't be matched by rule meta/entity, so grab position in array as an extra parameter
			if (entity.Meta is BGMetaNestedContract nestedMeta)
			{
				// Owner lookup by the entity's index. A missing owner gives an empty owner id.
				var ownerEntity = nestedMeta.OwnerRelation[entity.Index];

				// A nested pointer stores the owner instead of the entity id.
				return new NestedPointer(entity.Meta.Id, ownerEntity?.Id ?? BGId.Empty);
			}

			return new RowPointer(entity.MetaId, entity.Id);
		}


		public class RowPointer : BGEntityPointer
		{
			public RowPointer(BGId metaId) : base(metaId, BGId.Empty)
			{
			}

			public RowPointer(BGId metaId, BGId entityId) : base(metaId, entityId)
			{
			}

			/// <summary>
			/// A plain row matches only another plain row of the same table. The subclass arms must
			/// come before RowPointer, or they would never be reached. A null pointer matches no
			/// arm and throws.
			/// </summary>
			public virtual bool Compatible(RowPointer pointer)
				=>
				pointer switch
				{
					NestedPointer nestedPointer => false,
					ReverseRelationPointer reverseRelationPointer => false,
					RowPointer rowPointer => MetaId == rowPointer.MetaId,
					_ => throw new ArgumentOutOfRangeException(nameof(pointer))
				};

			public string TargetToString()
			{
				var name = "";
				var meta = GetMeta();
				if (meta != null)
				{
					name = meta.Name;
					var entity = GetEntity();
					if (entity != null) name = name + ": " + BGEditorUtility.GetEntityName(entity);
				}

				return name;
			}
		}


		public class NestedPointer : RowPointer
		{
			public readonly BGId ownerId;

			public NestedPointer(BGId metaId, BGId ownerId) : base(metaId)
			{
				this.ownerId = ownerId;
			}

			public BGEntity GetOwner()
			{
				// Valid only when the pointer's table is nested; otherwise the cast throws.
				return ((BGMetaNestedContract) GetMeta()).Owner.GetEntity(ownerId);
			}

			public override bool Compatible(RowPointer pointer)
			{
				return pointer switch
				{
					NestedPointer nestedPointer => MetaId == nestedPointer.MetaId && nestedPointer.ownerId == ownerId,
					ReverseRelationPointer reverseRelationPointer => false,
					RowPointer rowPointer => false,
					_ => throw new ArgumentOutOfRangeException(nameof(pointer))
				};
			}
		}


		public class ReverseRelationPointer : RowPointer
		{
			public readonly BGId topMetaId;
			public readonly BGId ownerMetaId;
			public readonly BGId relationId;
			public readonly BGId ownerEntityId;

			public ReverseRelationPointer(BGId topMetaId, BGId metaId, BGId entityId, BGId ownerMetaId, BGId relationId, BGId ownerEntityId) : base(metaId, entityId)
			{
				this.topMetaId = topMetaId;
				this.ownerMetaId = ownerMetaId;
				this.relationId = relationId;
				this.ownerEntityId = ownerEntityId;
			}

			public override bool Compatible(RowPointer pointer)
			{
				return pointer switch
				{
					NestedPointer nestedPointer => false,
					ReverseRelationPointer reverseRelationPointer => MetaId == reverseRelationPointer.MetaId &&
					                                                 ownerEntityId == reverseRelationPointer.ownerEntityId,
					RowPointer rowPointer => false,
					_ => throw new ArgumentOutOfRangeException(nameof(pointer))
				};
			}
		}
	}
}
