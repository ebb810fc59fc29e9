/*
 * Base for field managers that draw a typed value directly inside a table cell. Edit casts the
 * field to its typed form and reads the entity's value. It then lets the subclass's ShowEditor
 * draw the value and return a possibly edited one, and writes it back only if it changed.
 */
using System;
using UnityEditor;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
	/// <summary>
	/// Boilerplate for inlined rendering
	/// </summary>
	public abstract class BGFieldManagerInlinedA<T>:BGFieldManagerA, BGFieldManagerInlinedI
	{

		public override void Edit(BGEntityViewContext context, BGField field, BGEntity entity, BGFieldViewContext fieldContext)
		{
			BGField<T> fieldTyped;
	
			// If the field does not match this manager's type, both type names are logged and the
			// exception is rethrown, so drawing stops instead of editing the wrong type.
			try
			{
				fieldTyped = (BGField<T>) field;
			}
			catch (InvalidCastException e)
			{
				Debug.LogError(BGUtil.Format("Field=[{0}] has actual type=[{1}] that is not derived from type=[{2}].\nMake sure you are using correct field manager for this field.", field.FullName, field.GetType().FullName, typeof(T).FullName));
				Debug.LogException(e);
				throw;
			}

			var finalValue = fieldTyped[entity.Index];
			var newValue = ShowEditor(finalValue, fieldContext);
            
			// Skipping the write when nothing changed keeps a plain repaint from setting the
			// value.
			if (!Equals(finalValue, newValue))
			{
				fieldTyped[entity.Index] = newValue;
			}
		}

		protected abstract T ShowEditor(T value, BGFieldViewContext fieldContext);

		[Obsolete("This method is super slow - Use  ShowEditor/Set methods instead ")]
		protected void Editor(Func<T> getter, Action<T> setter, Func<T, T> editor)
		{
			var finalValue = getter();

			var newValue = editor(finalValue);
            
			if (!Equals(finalValue, newValue)) setter(newValue);			
		}

		protected static GUIStyle GetStyle(BGFieldViewContext fieldContext)
		{
			return fieldContext.Last ? BGStyle.Cell : BGStyle.CellLB;

		}
		protected static GUIStyle GetStyle(BGFieldViewContext fieldContext, bool hasValue)
		{
			if (hasValue) return fieldContext.Last ? BGStyle.Cell : BGStyle.CellLB;
			return fieldContext.Last ? BGStyle.CellNoValue: BGStyle.CellNoValueLB;

		}    
	}
}
