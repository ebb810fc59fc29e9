/*
 * Builds an editor popup table of field paths on an entity, used to pick a field together with a
 * function. The constructor first adds one row per path from BGEditorDataBinderFieldGo.FillFields.
 * It then creates every BGFBFuntion subtype by reflection and adds a row for each field a function
 * supports, following single relations up to two hops. Rows pass through the FilterField before
 * display, and clicking a path reports that row to OnSelect. PopupGui closes the host popup once
 * RequestClose has set the flag.
 */
using System;
using System.Collections.Generic;
using BansheeGz.BGDatabase;
using BansheeGz.BGDatabase.Editor;
using UnityEngine;
using va;

namespace A
{
	internal class FieldFunctionTable : BGTableView<FieldFunctionTable.Row>
	{
		public FieldFunctionTable(BGMetaEntity entity, Type type, BGDBField.FieldPath path, Action backAction) : base(null, null)
		{
			this.backAction = backAction;
			List<BGDBField.FieldPath> list = new List<BGDBField.FieldPath>();
			BGEditorDataBinderFieldGo.FillFields(entity, type, list);
			List<FieldFunctionTable.Row> rows = new List<FieldFunctionTable.Row>();
			foreach (BGDBField.FieldPath key in list)
			{
				rows.Add(new FieldFunctionTable.Row(key));
			}
			List<Type> allSubTypes = BGUtil.GetAllSubTypes(typeof(BGFBFuntion), null);
			List<BGFBFuntion> list2 = new List<BGFBFuntion>();
			foreach (Type type2 in allSubTypes)
			{
				// A subtype that can't be created, such as one without a public parameterless
				// constructor, is logged and skipped, so the other functions still load.
				try
				{
					BGFBFuntion item = (BGFBFuntion)Activator.CreateInstance(type2);
					list2.Add(item);
				}
				catch (Exception ex)
				{
					Debug.LogException(ex);
				}
			}
			FieldFunctionTable.FillFunctions(entity, type, rows, list2);
			// The provider closes over rows, so each call filters the full list built here.
			base.Provider = () => this.filter.Filter(rows);
			// The path column is a button that forwards the clicked row to OnRowClicked; a null
			// row or path shows a placeholder.
			base.Add(new BGTableView<FieldFunctionTable.Row>.ColumnWithButton(apa.DN(), delegate()
			{
				return BGStyle.CellButtonLB;
			}, (FieldFunctionTable.Row x) => (x != null && x.Path != null) ? x.Path.PathAsNames : apa.cC(), new Action<FieldFunctionTable.Row>(this.OnRowClicked))
			{
				GetWidth = (() => 400f)
			}, -1);
			base.Add(new BGTableView<FieldFunctionTable.Row>.ColumnString(apa.dS(), (FieldFunctionTable.Row x) => x != null ? x.TypeName : apa.K(), null)
			{
				GetWidth = (() => 100f)
			}, -1);
			base.Add(new BGTableView<FieldFunctionTable.Row>.ColumnString(apa.Hr(), (FieldFunctionTable.Row x) => (x != null && x.Function != null) ? x.Function.Name : apa.K(), null)
			{
				GetWidth = (() => 100f)
			}, -1);
			base.HeightProvider = (() => 500);
		}

		/// <summary>
		/// Starts the recursion at level 0 with an empty relation chain and appends rows to list.
		/// </summary>
		public static void FillFunctions(BGMetaEntity entity, Type type, List<FieldFunctionTable.Row> list, List<BGFBFuntion> funcs)
		{
			FieldFunctionTable.FillFunctions(entity, type, list, 0, new List<BGFieldRelationSingleContract>(), funcs);
		}

		private static void FillFunctions(BGMetaEntity entity, Type type, List<FieldFunctionTable.Row> list, int level, List<BGFieldRelationSingleContract> relations, List<BGFBFuntion> funcs)
		{
			if (type == null)
			{
				return;
			}
			// Only levels 0, 1 and 2 are walked, so a path holds at most two relations before its
			// field.
			if (level >= 3)
			{
				return;
			}
			// The predicate passed to ForEachField is true for fields whose value type can't hold
			// type, and for single relations.
			entity.ForEachField(delegate(BGField x)
			{
				foreach (BGFBFuntion function in funcs)
				{
					if (function.Supports(x))
					{
						// A field accepted by two functions yields two rows. The type column uses
						// the field type's BGAttribute name, or the CLR name when that is null.
						string name = BGAttribute.GetName(x.GetType()) ?? x.GetType().Name;
						list.Add(new FieldFunctionTable.Row(new BGDBField.FieldPath(x, relations), name, function));
					}
				}
				BGFieldRelationSingleContract relation = x as BGFieldRelationSingleContract;
				if (relation != null)
				{
					// A new copy of the chain, extended with this relation, is passed down, so
					// sibling branches never share relations.
					FieldFunctionTable.FillFunctions(relation.To, type, list, level + 1, new List<BGFieldRelationSingleContract>(relations)
					{
						relation
					}, funcs);
				}
			}, (BGField x) => !FieldFunctionTable.IsAssignable(type, x) || x is BGFieldRelationSingleContract);
		}

		/// <summary>
		/// True when a value of type fits the field's value type; for example, type string against
		/// a field whose ValueType is object.
		/// </summary>
		private static bool IsAssignable(Type type, BGField field)
		{
			return field.ValueType.IsAssignableFrom(type);
		}

		/// <summary>
		/// Does nothing when no OnSelect handler is attached.
		/// </summary>
		private void OnRowClicked(FieldFunctionTable.Row row)
		{
			Action<FieldFunctionTable.Row> action = this.OnSelect;
			if (action == null)
			{
				return;
			}
			action(row);
		}

		/// <summary>
		/// backAction runs on every header draw, in the same horizontal group as the filter box.
		/// The button reports null to OnSelect.
		/// </summary>
		protected override void AdditionalHeader()
		{
			BGEditorUtility.Horizontal(delegate()
			{
				this.filter.Gui();
				Action action = this.backAction;
				if (action != null)
				{
					action();
				}
				if (BGEditorUtility.Button(apa.HR(), 0))
				{
					Action<FieldFunctionTable.Row> action2 = this.OnSelect;
					if (action2 == null)
					{
						return;
					}
					action2(null);
				}
			}, new GUILayoutOption[0]);
		}

		public void RequestClose()
		{
			this.closeRequested = true;
		}

		/// <summary>
		/// After RequestClose, the next pass closes the popup instead of drawing the table.
		/// </summary>
		public void PopupGui(BGPopup popup)
		{
			if (this.closeRequested)
			{
				popup.Close();
				return;
			}
			this.Gui();
		}

		private readonly Action backAction;

		/// <summary>
		/// Case-insensitive substring match on the path names. It reads x.Path without a null
		/// check.
		/// </summary>
		private readonly FilterField<FieldFunctionTable.Row> filter = new FilterField<FieldFunctionTable.Row>(delegate(FieldFunctionTable.Row x, string s)
		{
			return x.Path.PathAsNames.IndexOf(s, StringComparison.OrdinalIgnoreCase) != -1;
		});

		private bool closeRequested;

		public Action<FieldFunctionTable.Row> OnSelect;

		internal class Row
		{
			public Row(BGDBField.FieldPath path)
			{
				this.Path = path;
				this.TypeName = apa.K();
			}

			public Row(BGDBField.FieldPath path, string typeName, BGFBFuntion func)
			{
				this.Path = path;
				this.TypeName = typeName;
				this.Function = func;
			}

			/// <summary>
			/// Path and function decide equality; TypeName is ignored, matching GetHashCode.
			/// </summary>
			protected bool IsEqual(FieldFunctionTable.Row other)
			{
				return Equals(this.Path, other.Path) && Equals(this.Function, other.Function);
			}

			public override bool Equals(object obj)
			{
				if (obj == null)
				{
					return false;
				}
				if ((object)this == obj)
				{
					return true;
				}
				if (obj.GetType() != base.GetType())
				{
					return false;
				}
				return this.IsEqual((FieldFunctionTable.Row)obj);
			}

			public override int GetHashCode()
			{
				// Combines the two hashes with the 397 multiplier; a null member counts as 0.
				return ((this.Path != null) ? this.Path.GetHashCode() : 0) * 397 ^ ((this.Function != null) ? this.Function.GetHashCode() : 0);
			}

			/// <summary>
			/// object.Equals handles nulls on either side before reaching the override.
			/// </summary>
			public static bool operator ==(FieldFunctionTable.Row left, FieldFunctionTable.Row right)
			{
				return Equals(left, right);
			}

			public static bool operator !=(FieldFunctionTable.Row left, FieldFunctionTable.Row right)
			{
				return !Equals(left, right);
			}

			public readonly BGDBField.FieldPath Path;

			public readonly BGFBFuntion Function;

			public readonly string TypeName;
		}
	}
}
