/*
 * Serves as the base drawer for the entity and field reference drawers and also draws
 * BGMetaReference fields. ShowMeta reads the stored meta id, shows the meta name on a button and
 * opens a popup to pick another meta. Its onChange callback lets subclasses clear dependent values
 * before the change is applied. ExtractMeta reads the constraint from the live object through
 * GetTargetObjectOfProperty, which walks the property path by reflection.
 */
using System;
using System.Reflection;
using BansheeGz.BGDatabase;
using UnityEditor;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
	[CustomPropertyDrawer (typeof(BGMetaReference))]
	public partial class BGMetaReferenceDrawer : PropertyDrawer
	{
		public override void OnGUI(Rect position, SerializedProperty property, GUIContent label) => ShowMeta(position, property, label, null);

		protected BGMetaEntity ShowMeta(Rect metaRect, SerializedProperty property, GUIContent label, Action onChange)
		{
			var typeProp = property.FindPropertyRelative(META);
			BGId id = GetId(typeProp.stringValue);
			// An empty id gives no meta, so the button shows NOT_SET in the error style.
			var meta = id.IsEmpty? null: BGRepo.I.GetMeta(id);
			
			metaRect = EditorGUI.PrefixLabel(metaRect, label);
			if (GUI.Button(metaRect, meta == null ? BGEditorUtility.NOT_SET : meta.Name, meta == null ? BGStyle.ButtonError : BGStyle.Button))
			{
				var pane = new BGMetaComboGui(meta, null);
				pane.OnSelect = meta1 =>
				{
					Undo.RecordObject(property.serializedObject.targetObject, BGRepo.CHANGE_VALUE_REF);
					if (meta1 == null)
						typeProp.stringValue = null;
					else
						typeProp.stringValue = meta1.Id.ToString();
					
					// onChange runs before ApplyModifiedProperties, so values cleared by a
					// subclass are saved in the same apply.
					onChange?.Invoke();
					
					property.serializedObject.ApplyModifiedProperties();
					pane.Reset();
					// Resetting the pane and exiting the GUI pass stop the old meta from being
					// drawn for the rest of this frame.
					GUIUtility.ExitGUI();
				};
				BGPopup.Popup(BGFieldManagerIcon.CHOSE_META, 400, 500, popup => pane.Gui(popup), null, null, null);
			}

			return meta;
		}

		protected static BGId GetId(string idStr) => BGId.Parse(idStr);

		protected static bool ExtractMeta(Rect position, SerializedProperty property, ref BGMetaEntity meta)
		{
			MemberInfo propInfo = null;
			var metaReference = GetTargetObjectOfProperty(property, ref propInfo) as BGMetaReference;
			// The constraint is read from the actual object instance, not from a serialized
			// property.
			var id = metaReference.MetaIdConstraint;
			if (id.IsEmpty)
			{
				GUI.Label(position, BGEditorUtility.CREATE_ERROR_REF_NOT_SPECIFIED, BGStyle.Attention);
				return false;
			}

			meta = BGRepo.I.GetMeta(id);
			if (meta == null)
			{
				// The label includes the missing id so it can be identified.
				GUI.Label(position, BGEditorUtility.CREATE_ERROR_REF_NOT_FOUND + id + BGEditorUtility.REF_NOT_FOUND_RECOVERY, BGStyle.Attention);
				return false;
			}

			return true;
		}


		public static object GetTargetObjectOfProperty(SerializedProperty prop, ref MemberInfo field)
		{
			if (prop == null) return null;

			// Rewrites Unity's array syntax, so "refs.Array.data[2].meta" becomes "refs[2].meta"
			// and splits into "refs[2]" and "meta". The ref member ends up describing the last
			// path element.
			var path = prop.propertyPath.Replace(".Array.data[", "[");
			object obj = prop.serializedObject.targetObject;
			
			var elements = path.Split('.');
			foreach (var element in elements)
			{
				if (element.Contains("["))
				{
					var elementName = element.Substring(0, element.IndexOf("["));
					// For "refs[2]", the name is "refs" and stripping the brackets from "[2]"
					// gives index 2.
					var index = Convert.ToInt32(element.Substring(element.IndexOf("[")).Replace("[", "").Replace("]", ""));
					obj = GetValue(obj, elementName, index, ref field);
				}
				else
					obj = GetValue(obj, element, ref field);
			}
			return obj;
		}

		/// <summary>
		/// Fields are tried before properties at each level up the base types, because a private
		/// field of a base class is not found by GetField on the derived type. The name match
		/// ignores case for properties only.
		/// </summary>
		private static object GetValue(object source, string name, ref MemberInfo member)
		{
			member = null;
			if (source == null)
				return null;
			var type = source.GetType();
			while (type != null)
			{
				var f = type.GetField(name,
					BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public);
				if (f != null)
				{
					member = f;
					return f.GetValue(source);
				}

				var p = type.GetProperty(name,
					BindingFlags.IgnoreCase | BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
				if (p != null)
				{
					member = p;
					return p.GetValue(source, null);
				}

				type = type.BaseType;
			}

			return null;
		}


		/// <summary>
		/// Index 0 needs one MoveNext, and an index past the end gives null. The member left in the
		/// ref is the collection's member, not the element's.
		/// </summary>
		private static object GetValue(object source, string name, int index,ref MemberInfo member)
		{
			member = null;
			var enumerable = GetValue(source, name, ref member) as System.Collections.IEnumerable;
			if (enumerable == null) return null;
			var enumerator = enumerable.GetEnumerator();
			for (int i = 0; i <= index; i++)
			{
				if (!enumerator.MoveNext())
					return null;
			}
			return enumerator.Current;
		}
	}
}
