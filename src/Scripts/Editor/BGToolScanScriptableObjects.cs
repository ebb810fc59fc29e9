/*
 * Editor tool that fills a table from ScriptableObject assets of a chosen type that carry a string
 * id field. Ui lets the user pick the type and preselects one named like the table. RefreshFilter
 * works out which table field names the type exposes as fields or readable properties. DoIt visits
 * every asset of that type, links or creates an entity by the asset's stored id, copies the
 * matching member values, and can delete entities not seen in the scan.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using BansheeGz.BGDatabase;
using UnityEditor;
using UnityEngine;
using Object = UnityEngine.Object;

namespace BansheeGz.BGDatabase.Editor
{
	public class BGToolScanScriptableObjects : BGEntityTool
	{
#region Fields

		private List<Type> typeList;
		private Type soSource;
		private bool deleteMissing;
		private List<string> propertyIntersection;
		private int popupIntersectionIndex;
#endregion
#region Properties

		public override string Title => "ScriptableObjects scan";
		protected override Vector2 Size => new Vector2(500, 300);
		public override string Description => "Scan project for ScriptableObjects and populate the entity table";

		/// <summary>
		/// Candidate types are ScriptableObject subtypes with a field named BGIdProvider.BgId whose
		/// type is string.
		/// </summary>
		public static List<Type> InjectableSOList => BGUtil.GetAllSubTypes(typeof(ScriptableObject), c =>
		{
			var field = BGPrivate.GetField(c, BGIdProvider.BgId, false, true);
			return field != null && field.FieldType == typeof(string);
		});

#endregion
#region Methods

		public override bool IsEnabled(BGMetaEntity meta)
		{
			//this tool is disabled for localization table as localization table is managed differently
			return !BGLocalizationUglyHacks.IsLocalesTable(meta);
		}

		public override void Ui()
		{
			if (typeList == null)
			{
				typeList = InjectableSOList;
				var sameNameIndex=typeList.FindIndex(c => string.Equals(Meta.Name, c.Name));
				if (sameNameIndex != -1)
				{
					// Offset by one to match the popup list, whose first entry is null.
					popupIntersectionIndex = sameNameIndex + 1;
					soSource = typeList[sameNameIndex];
					RefreshFilter();
				}
			}

			if (typeList.Count == 0)
			{
				BGEditorUtility.Horizontal(()=>
				{
					BGEditorUtility.Label("Intersection");
					BGEditorUtility.HelpBox("No ScriptableObjects with restricted 'Id' field were found  in project",
						MessageType.Error);
				});								
			}
			else
			{
				// Prepending null lets the popup index map straight onto this list, so index 0
				// clears the selected type.
				var list = new List<Type> {null};
				list.AddRange(typeList);
				BGEditorUtility.Popup("Intersection", popupIntersectionIndex,
					list.ConvertAll(t => (t == null ? "<< NO Intersection >>" : t.Name)).ToArray(),
					c =>//index
					{
						popupIntersectionIndex = c;
						soSource = list[popupIntersectionIndex];
						RefreshFilter();
					}
				);
			}

			var missingProps = "";


			if (propertyIntersection != null && propertyIntersection.Count > 0)
			{
				for (var index = 0; index < propertyIntersection.Count; index++)
				{
					var prop = propertyIntersection[index];
					if (index != 0) missingProps = $"{missingProps}, '";
					missingProps = $"{missingProps}{prop}";
				}
			}

			if (soSource == null)
			{
				EditorGUILayout.LabelField("WARNING","Select intersection type first.", BGStyle.RedText);
			}
			else if (missingProps.Length == 0)
			{
				BGEditorUtility.Horizontal(() =>
				{
					BGEditorUtility.Label("WARNING");
					BGEditorUtility.HelpBox("No fields with matching names were found", MessageType.Warning);
				});			
			}
			else
			{
				BGEditorUtility.Horizontal(() =>
				{
					BGEditorUtility.Label("WARNING");
					BGEditorUtility.HelpBox(missingProps, MessageType.Info);
				});			
			}

			BGEditorUtility.Toggle(
				new GUIContent("Delete missing entities", "If enabled deleted ScriptableObjects will be removed from db"),
				deleteMissing, b => deleteMissing = b);
		}

		/// <summary>
		/// A name is kept if the type has a public field of that name, or else a readable public
		/// property. The stored names drive both the info box and the copying in DoIt.
		/// </summary>
		private void RefreshFilter()
		{
			if (soSource == null)
			{
				propertyIntersection = null;
				return;
			}

			propertyIntersection = new List<string>();
			Meta.ForEachField(c =>
			{
				if (soSource.GetField(c.Name) != null)
				{
					propertyIntersection.Add(c.Name);
					return;
				}

				var property = soSource.GetProperty(c.Name);
				if (property != null && property.CanRead) propertyIntersection.Add(c.Name);
			});
		}

		public override void DoIt()
		{
			//we should not get here, but anyway
			BGEditorUtility.ExitIf(soSource == null,"No intersection for source=[{0}]");
			var hasWarnings = false;
			var hasChanges = false;
			var added = 0;
			var updated = 0;
			var deleted = 0;
			var touched = new HashSet<BGId>();
			FieldInfo field=null;
			
			//search for so in project
			var all = BGEditorUtility.ForEachAssetOfType(soSource, so =>
			{
				var id = BGDataBinderDatabaseGo.GetId(so, ref field);
				BGEntity entity;

				// An asset with no id gets a new entity and has that entity's id written back into
				// it, then is marked dirty so the saved asset keeps the link.
				if (id.IsEmpty)
				{
					//new so
					added++;
					entity = Meta.NewEntity();
					id = entity.Id;
					BGPrivate.SetField(so, BGIdProvider.BgId,
						id.ToString());//we should save into so 
					EditorUtility.SetDirty(so);
					hasChanges = true;
				}
				else
				{
					// An id with no matching entity gets a new entity under the same id, so the
					// asset stays linked.
					entity = Meta[id];
					if (entity == null)
					{
						//entity removed manually
						added++;
						entity = Meta.NewEntity(id);
					}
					else
					{
						//entity has been updated
						updated++;
					}
				} //if ID not empty

				//we should fill the entity
				if (propertyIntersection != null)
					foreach (var property in propertyIntersection)
					{
						// Names come from the last RefreshFilter; a name for which the table
						// returns no field is skipped.
						var metaField = Meta.GetField(property, false);

						if (metaField == null) continue;

						var fieldInfo = BGPrivate.GetField(so, property);

						if (fieldInfo != null)
						{
							
							try
							{
								// A failing assignment is logged and flagged, and the scan
								// continues with the next member.
								metaField.SetValue(entity.Index, fieldInfo.GetValue(so));
							}
							catch (Exception e)
							{
								hasWarnings = true;
								Debug.LogException(e);
							}                                                
							// A field wins over a property of the same name, matching the order
							// used in RefreshFilter.
							continue;
						}

						var prop = BGPrivate.GetProperty(so, property);
						if (prop == null || !prop.CanRead) continue;

						try
						{
							metaField.SetValue(entity.Index, prop.GetValue(so, null));
						}
						catch (Exception e)
						{
							hasWarnings = true;
							Debug.LogException(e);
						}
                                            
					}
				touched.Add(id);
			});

			//time to check for missing
			if (all > 0)
			{
				if (deleteMissing)
				{
					var source = Meta.FindEntities();
					foreach (var entity in source)
					{
						// Any entity whose id was not touched in this scan is deleted, including
						// entities never linked to an asset.
						if (touched.Contains(entity.Id)) continue;
						entity.Delete();
						deleted++;
					}
				}

				// Assets are saved only when ids were written into them.
				if (hasChanges)
				{
					AssetDatabase.SaveAssets();
					AssetDatabase.Refresh();
				}

				BGEditorUtility.ExitOk(
					$"{(hasWarnings ? "Some values could not be set, see the console. " : "")}Added: [{added}], Updated: [{updated}], Deleted: [{deleted}]");
			}
			else
			{
				BGEditorUtility.Exit(
					"No ScriptableObjects found in project ! Type source=[{0}] cannot be filled in with data!",
					soSource.FullName);
			}
		}
#endregion

	}
}
