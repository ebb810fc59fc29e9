/*
 * A filter tree node that holds nested groups and single functions and combines their results with
 * AND or OR. Filter runs each child on the same input list, then unions or intersects the results
 * and restores the input order. Parent links are not serialized, so Setup must run after loading
 * to rewire them down the tree. The copy constructor deep-copies children through their own copy
 * constructors.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
	[Serializable]
	public class BGFilterFunctionGroup : BGFilterFunctionA
	{
		[SerializeField] private List<BGFilterFunctionGroup> functionGroups = new List<BGFilterFunctionGroup>();
		[SerializeField] private List<BGFilterFunction> functions = new List<BGFilterFunction>();

		[SerializeField] private bool or;

		public bool Or
		{
			get { return or; }
			set
			{
				if (or == value) return;
				or = value;
			}
		}

		/// <summary>
		/// True if any function exists at any depth; a group whose subgroups are all empty counts
		/// as having none.
		/// </summary>
		public bool HasFunction
		{
			get
			{
				if (functions.Count > 0) return true;

				foreach (var functionGroup in functionGroups)
				{
					if (functionGroup.HasFunction) return true;
				}

				return false;
			}
		}

		private string OperatorAsString =>
			Or ? "OR" : "AND";

		public override string Name
		{
			get { return "Group " + OperatorAsString + ")"; }
		}

		/// <summary>
		/// Reports the first error found depth-first, nested groups before functions; null means
		/// the whole subtree is valid.
		/// </summary>
		public override string Error
		{
			get
			{
				foreach (var functionGroup in functionGroups)
				{
					var error = functionGroup.Error;
					if (error != null) return error;
				}

				foreach (var function in functions)
				{
					var error = function.Error;
					if (error != null) return error;
				}

				return null;
			}
		}

		public BGFilterFunctionGroup()
		{
		}

		public BGFilterFunctionGroup(BGFilterFunctionGroup other)
		{
			CopyFrom(other);
		}

		public void Remove(BGFilterFunction function)
		{
			functions.Remove(function);
		}

		public void Add(BGFilterFunctionGroup functionGroup)
		{
			functionGroups.Add(functionGroup);
		}

		public void Add(BGFilterFunction function)
		{
			functions.Add(function);
		}

		public void Remove(BGFilterFunctionGroup functionGroup)
		{
			functionGroups.Remove(functionGroup);
		}

		public void ForEachFunction(Action<BGFilterFunction> action)
		{
			foreach (var function in functions)
			{
				action(function);
			}
		}

		public void ForEachFunctionGroup(Action<BGFilterFunctionGroup> action)
		{
			foreach (var function in functionGroups)
			{
				action(function);
			}
		}

		public virtual List<BGEntity> Filter(List<BGEntity> entities)
		{
			// An empty group passes every entity through unchanged in either mode.
			if (functionGroups.Count == 0 && functions.Count == 0) return entities;

			if (Or)
			{
				var result = new List<BGEntity>();
				foreach (var functionGroup in functionGroups)
				{
					var found = functionGroup.Filter(entities);
					result = result.Union(found).ToList();
				}

				foreach (var function in functions)
				{
					var found = function.Filter(entities);
					result = result.Union(found).ToList();
				}

				// Intersecting the input with the union keeps the input's order rather than the
				// order matches were collected in; input [A,B,C] with children returning [C] and
				// [A] gives union [C,A] and result [A,C].
				result = entities.Intersect(result).ToList();
				return result;
			}
			else
			{
				// AND starts from the full input and narrows it with each child, returning early
				// once nothing is left.
				var result = entities;
				foreach (var functionGroup in functionGroups)
				{
					var found = functionGroup.Filter(entities);
					result = result.Intersect(found).ToList();
					if (result.Count == 0) return result;
				}

				foreach (var function in functions)
				{
					var found = function.Filter(entities);
					result = result.Intersect(found).ToList();
					if (result.Count == 0) return result;
				}

				result = entities.Intersect(result).ToList();
				return result;
			}
		}


		public virtual void Clear()
		{
			functionGroups.Clear();
			functions.Clear();
		}

		public override string ToString()
		{
			// Builds text such as (A AND B AND (C OR D)); the length check inserts the operator
			// only once something follows the opening parenthesis.
			if (functionGroups.Count == 0 && functions.Count == 0) return "empty";

			var s = "(";
			foreach (var functionGroup in functionGroups)
			{
				if(s.Length != 1) s += " " + OperatorAsString + " ";
				s += functionGroup.ToString();
			}
			foreach (var function in functions)
			{
				if(s.Length != 1) s += " " + OperatorAsString + " ";
				s += function.ToString();
			}


			s += ")";
			return s;
		}

		/// <summary>
		/// Sets Parent on every direct child and recurses into subgroups, so Root resolves for each
		/// node below this one.
		/// </summary>
		public void Setup()
		{
			foreach (var functionGroup in functionGroups)
			{
				functionGroup.Parent = this;
				functionGroup.Setup();
			}

			foreach (var function in functions)
			{
				function.Parent = this;
			}
		}

		protected void CopyFrom(BGFilterFunctionGroup source)
		{
			// Clearing first makes copying replace rather than append; a null source just leaves
			// the group empty.
			Clear();
			if (source != null)
			{
				or = source.or;
				foreach (var functionGroup in source.functionGroups)
				{
					functionGroups.Add(new BGFilterFunctionGroup(functionGroup));
				}

				foreach (var function in source.functions)
				{
					functions.Add(new BGFilterFunction(function));
				}
			}
		}
	}
}
