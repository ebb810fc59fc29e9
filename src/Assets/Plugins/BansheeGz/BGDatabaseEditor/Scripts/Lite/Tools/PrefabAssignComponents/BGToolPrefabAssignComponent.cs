/*
 * Adds or removes BGEntityGo components on the prefabs stored in a chosen prefab field of Meta,
 * one prefab per row. Ui picks the field and the action, and for Assign it offers to use the
 * generated MonoBehaviour class for this table, which GetType resolves from the code-generation
 * settings. DoIt then walks every row, changes each non-null prefab and marks it dirty so the
 * editor saves it.
 */
using System;
using BansheeGz.BGDatabase.Editor;
using UnityEditor;
using UnityEngine;
using Object = UnityEngine.Object;

namespace BansheeGz.BGDatabase.Editor
{
	public class BGToolPrefabAssignComponent : BGEntityTool
	{
		public override string Title => "BGToolPrefabAssignComponent.Title";

		protected override Vector2 Size => new Vector2(400, 200);
		protected override bool RequireWindow => true;

		public override string Description => "BGToolPrefabAssignComponent.Description";

		private bool copyToList;

		private BGFieldUnityPrefab field;
		private Action type;

		public override void Ui()
		{
			// Only prefab fields are offered.
			ShowField(Meta, field, delegate(BGField f) { field = (BGFieldUnityPrefab) f; }, f => f is BGFieldUnityPrefab, "Scene {columnlowercase}: ",120);

			type = (Action) EditorGUILayout.EnumPopup(new GUIContent("Pattern:"), type, BGStyle.Editor_MiniPopup);

			switch (type)
			{
				case Action.AssignExisting:
					// The option to use the generated class is disabled, and shows the error text,
					// when GetType can't resolve the class.
					var type2 = GetType(out var error);
					using (BGUsingEditor.DisableGUI(type2 == null))
					{
						var label = "BGToolPrefabAssignComponent.Option1.MainText1"+ " " + (type2!=null?type2.FullName:error) + " "+"BGToolPrefabAssignComponent.Option1.MainText2";
						// The option is forced off when no class exists, so AssignExisting never
						// asks for it.
						if (type2 == null) copyToList = false;
						BGEditorUtility.Toggle(new GUIContent(label, label), copyToList, b => copyToList = b);
					}

					break;

				case Action.RemoveExisting:
					break;

				default:
					throw new ArgumentOutOfRangeException();
			}
		}

		public override void DoIt()
		{
			// Without a chosen field there are no prefabs to change.
			if (field == null) throw new Exception("BGToolPrefabAssignComponent.Exception");

			switch (type)
			{
				case Action.AssignExisting:
					AssignExisting();
					break;

				case Action.RemoveExisting:
					RemoveExisting();
					break;

				default:
					throw new ArgumentOutOfRangeException();
			}

			EditorUtility.DisplayDialog("Done","BGToolPrefabAssignComponent.Dialog.Main","Works!");
		}

		private void AssignExisting()
		{
			// Without the option, type is null and plain BGEntityGo is used throughout.
			var type = copyToList ? GetType(out var _) : null;
			Meta.ForEachEntity(delegate(BGEntity entity)
			{
				var prefab = field[entity.Index];
				if (prefab == null) return;

				BGEntityGo script = null;
				// The cast holds because GetType only returns types assignable to BGEntityGo. An
				// existing generated component is preferred, then any BGEntityGo, and a new one is
				// added only when neither is present.
				if (type != null) script = (BGEntityGo) prefab.GetComponent(type);
				if (script == null) script = prefab.GetComponent<BGEntityGo>();
				if (script == null)
				{
					if (type != null) script = (BGEntityGo) prefab.AddComponent(type);
					else script                                       = prefab.AddComponent<BGEntityGo>();
				}

				// The component is bound to its row and marked dirty, so the change is saved.
				script.Entity = entity;

				EditorUtility.SetDirty(script);
				EditorUtility.SetDirty(prefab);
			});
		}

		private void RemoveExisting()
		{
			// The generated class is removed whatever the option says, if it resolves; then any
			// remaining BGEntityGo components are removed as well.
			var type = GetType(out var _);
			Meta.ForEachEntity(delegate(BGEntity entity)
			{
				var prefab = field[entity.Index];
				if (prefab == null) return;
				if (type != null)
				{
					var components = prefab.GetComponents(type);
					// Iterates backwards through the array, and passes true to DestroyImmediate
					// because prefabs are assets.
					for (var i = components.Length - 1; i >= 0; i--)
						Object.DestroyImmediate(components[i], true);
				}

				var components2 = prefab.GetComponents<BGEntityGo>();
				for (var i = components2.Length - 1; i >= 0; i--)
					Object.DestroyImmediate(components2[i], true);

				EditorUtility.SetDirty(prefab);
			});
		}

		/// <summary>
		/// Builds the class name from Meta.Name and the code-generation settings, and returns it
		/// only if the settings are filled in, the type exists and it derives from BGEntityGo;
		/// otherwise it returns null and the reason in error.
		/// </summary>
		private Type GetType(out string error)
		{
			var settings = BGSettingsEditor.Model.CodeGenMonoBehaviorClasses;
			if (settings == null || string.IsNullOrEmpty(settings.SourceFolder) ||
			    string.IsNullOrEmpty(settings.GeneratorClass))
			{
				error = "BGToolPrefabAssignComponent.Error.MainA";
				return null;
			}


			var typeName = settings.GetMetaClassNameWithPackage(Meta.Name);

			var type = BGUtil.GetType(typeName);

			if (type == null)
			{
				error = "Class {type} not found"+" " + typeName +
				        " " + "BGToolPrefabAssignComponent.Error.MainB";
				return null;
			}

			if (!typeof(BGEntityGo).IsAssignableFrom(type))
			{
				error = "Class {type} not found"+ " " + typeName +
				        " " + "BGToolPrefabAssignComponent.Error.MainC";
				return null;
			}

			// On success error is set to a single space, not null.
			error = " ";
			return type;
		}

		private enum Action
		{
			AssignExisting,
			RemoveExisting
		}
	}
}
