/*
 * Base for filter tree nodes; it gives each node a new id on construction and resolves the tree's
 * root through the non-serialized Parent link, which must be set on every non-root node.
 */
using System;

namespace BansheeGz.BGDatabase.Editor
{
	[Serializable]
	public abstract class BGFilterFunctionA : BGObjectWithNameI
	{
		[NonSerialized]
		public BGFilterFunctionGroup Parent;

		private readonly BGId _id;

		public BGId Id => _id;

		public BGFilterFunctionRoot Root => this is BGFilterFunctionRoot ? (BGFilterFunctionRoot) this : Parent.Root;

		public abstract string Error { get; }
		public abstract string Name { get; }

		protected BGFilterFunctionA()
		{
			_id = BGId.NewId;
		}
		
	}
}
