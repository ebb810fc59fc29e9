/*
 * Base for the table toolbars: it passes nulls to the base constructor and then binds gui and
 * setFolded to the subclass overrides, since instance methods cannot be referenced in a base
 * constructor call.
 */
using BansheeGz.BGDatabase;
using UnityEditor;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
	public abstract class BGTableEntitiesToolbarA : BGFoldableToolbar
	{
		protected readonly BGTableEntities table;
		protected readonly BGMetaEntity Meta;
		
		protected abstract void MyGui();
		protected abstract void SetFolded(bool value);


		public BGTableEntitiesToolbarA(BGTableEntities table, bool folded) : base(folded, null, null)
		{
			this.table = table;
			Meta = table.Meta;
			setFolded = SetFolded;
			gui = MyGui;
		}
	}
}
