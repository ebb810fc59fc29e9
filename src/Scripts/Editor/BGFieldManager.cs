/*
 * Renders an enum field value as an inline editor popup, and picks the cell style by whether the
 * cell is last in its row.
 */
using System;
using UnityEditor;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
	public class BGFieldManagerEnumA<T>:BGFieldManagerInlinedA<T> where T : struct, IComparable, IConvertible, IFormattable
	{
		protected override T ShowEditor(T value, BGFieldViewContext fieldContext)
		{
			return (T) (object) EditorGUILayout.EnumPopup((object)value as Enum, fieldContext.Last ? BGStyle.CellPopup : BGStyle.CellPopupLB, 
				fieldContext.Options);
		}
		
	}
	
}
