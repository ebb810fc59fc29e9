/*
 * Two editor tools for one table. The first scans a chosen folder, optionally with its subfolders,
 * and adds a row for each loadable asset file whose path is not already stored in a chosen asset
 * loader field. It can then delete rows whose field value comes back null. The second clears one
 * field across every row, or only across selected rows. UI callbacks fill in the field, the
 * processor, the options and the static folder, and DoIt reads them, so the selections must be
 * made before running.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using BansheeGz.BGDatabase;
using UnityEditor;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{


	/// <summary>
	/// The field choice builds a FieldProcessor that fits the field's loader kind, and all per-file
	/// work goes through it.
	/// </summary>
	public class BGToolAsset2Row : BGEntityTool
	{
		//options
		private bool doDeletion;
		private bool doRecuseSubFolders;

		//field
		private FieldProcessor fieldProcessor;

		//folder
		public static string folder;
		
		public override string Title => BGECSLocale.BGToolAsset2Row_Title;
		protected override Vector2 Size => new Vector2(400, 300);

		public override string Description => BGECSLocale.BGToolAsset2Row_Description;

		protected override bool RequireWindow => true;

		/// <summary>
		/// Disabled for tables that manage their own entities and for the locales table.
		/// </summary>
		public override bool IsEnabled(BGMetaEntity meta) => !meta.IsManagingItsOwnEntities && !BGLocalizationUglyHacks.IsLocalesTable(meta);

		public override void Ui()
		{
			//field
			ShowField(Meta, fieldProcessor?.AssetLoaderField, OnFieldChanged, field => field is BGAssetLoaderA.WithLoaderI && field is BGStorable<string>, BGECSLocale.SourceFolderField,120);
			
			//do deletion
			BGEditorUtility.Toggle(new GUIContent(BGECSLocale.CheckboxDeleteUnmatched, BGECSLocale.CheckboxDeleteUnmatched_Tooltip), doDeletion, OnDoDeletionChanged);
			BGEditorUtility.Toggle(new GUIContent(BGECSLocale.BGToolAsset2Row_DoRecurseFolders, BGECSLocale.BGToolAsset2Row_DoRecurseFolders_Tooltip), doRecuseSubFolders, OnDoRecurseFoldersChanged);
			
			//folder
			BGEditorUtility.Horizontal(RenderFolder);
		}

		/// <summary>
		/// Runs in order: both selections are required, then validation, then the add-permission
		/// check, then a pass over existing values, the scan and optional deletion.
		/// </summary>
		public override void DoIt()
		{
			//options
			BGEditorUtility.ExitIf(fieldProcessor == null, BGECSLocale.ErrorSelectSourceFolderField);
			BGEditorUtility.ExitIf(folder == null, BGECSLocale.ErrorSelectSourceFolder);
			
			//validate
			fieldProcessor.Validate();

			var modding = BGAddonManagerModding.RepoProtection;
			// Modding protection can forbid adding rows to this table, and then the whole tool
			// stops.
			BGEditorUtility.ExitIf(modding != null && modding.IsAddDisabled(Meta.Id), BGECSLocale.ErrorNotAllowed);

			var count = 0;
			var meta = Meta;
			var assetField = fieldProcessor.AssetLoaderField;
			var storable = (BGStorable<string>)assetField;

			//collect existing assets
			var fields = new HashSet<string>();
			// Existing stored paths are gathered so the scan skips files that already have a row.
			meta.ForEachEntity(entity =>
			{
				var value = storable.GetStoredValue(entity.Index);
				// Empty stored values are left out, so they never block a file.
				if (string.IsNullOrEmpty(value)) return;
				// Normalised so that a stored path and a found path match whichever slash style
				// they use.
				fields.Add(Normalise(value));
			});

			AddEntities(ref count, assetField, fields, new DirectoryInfo(folder));

			//found entities to delete
			var toDelete = new HashSet<BGEntity>();
			if (doDeletion)
			{
				//find all entities
				var entities = meta.FindEntities();

				if (entities != null)
					foreach (var entity in entities)
					{
						if (modding != null && modding.IsDeleteDisabled(entity.MetaId, entity.Id)) continue;
						// A row counts as unmatched when the field's loaded value is null; rows
						// with delete protection are kept.
						if (assetField.GetValue(entity.Index) == null)
						{
							toDelete.Add(entity);
						}
					}

				if (toDelete.Count > 0)
				{
					meta.DeleteEntities(toDelete);
				}
			}
			// count is the number of rows added, and the second number is the number of rows
			// deleted.
			BGEditorUtility.ExitOk(BGECSLocale.DoneEntitiesProcessed, count, toDelete.Count);
		}

		/// <summary>
		/// Recurses depth-first over subdirectories when that option is on, adding to the shared
		/// count by reference.
		/// </summary>
		private void AddEntities(ref int count, BGField assetField, HashSet<string> existingAssets, DirectoryInfo directory)
		{
			var files = directory.GetFiles();
			
			foreach (var file in files)
			{
				// This holds the file extension, not the name; files with the locale metafile
				// extension are skipped.
				string name = file.Extension;

				if (!string.Equals(BGLocalizationUglyHacks.LOCALE_METAFILE_EXTENSION, name) 
				    && fieldProcessor.TryAddEntity(file, existingAssets)) 
					count++;
			}

			if (!doRecuseSubFolders) return;

			var dirs = directory.GetDirectories();

			foreach (var dir in dirs)
			{
				AddEntities(ref count, assetField, existingAssets, dir);
			}
		}

		/// <summary>
		/// Picks the processor from the field's asset loader: Resources and Addressables are
		/// supported, and any other loader throws. A field without a loader clears the processor,
		/// which makes DoIt stop.
		/// </summary>
		private void OnFieldChanged(BGField field)
		{
			switch (field)
			{
				case BGAssetLoaderA.WithLoaderI loaderI:
					switch (loaderI.AssetLoader)
					{
						case BGAssetLoaderResources _:
							fieldProcessor = new ResourcesFieldProcessor(field, Owner);
							break;
						case BGAssetLoaderAddressables _:
							fieldProcessor = new AddressablesFieldProcessor(field, Owner);
							break;
						default:
							throw new Exception(BGECSLocale.ExceptionNotSupported + loaderI.AssetLoader.Name + BGECSLocale.ExceptionAssetLoader);
					}

					break;
				default:
					fieldProcessor = null;
					break;
			}
		}

		private void OnDoDeletionChanged(bool v)
		{
			doDeletion = v;
		}
		
		private void OnDoRecurseFoldersChanged(bool v)
		{
			doRecuseSubFolders = v;
		}
		
		#region folder

		public BGToolAsset2Row()
		{
		}

		private void RenderFolder()
		{
			using (BGUsingEditor.DisableGUI(true))
				EditorGUILayout.TextField(BGECSLocale.FolderSelectedField, folder, BGStyle.Editor_textField);
			if (GUILayout.Button(BGECSLocale.SelectFolderButton, BGStyle.Button, GUILayout.Width(80)))
			{
				// The field must come first, because OnFolderSelected calls Validate on the
				// processor.
				BGEditorUtility.ExitIf(fieldProcessor == null, BGECSLocale.ErrorSelectSourceField);
				BGEditorUtility.OpenFolderInProject(BGECSLocale.SelectFolderTitle, null, OnFolderSelected);
			}
		}

		private void OnFolderSelected(string value)
		{
			folder = value;
			fieldProcessor.Validate();
		}

		/// <summary>
		/// Both slash kinds become '*', so "Icons/Hero" and "Icons\Hero" give the same key,
		/// "Icons*Hero".
		/// </summary>
		private static string Normalise(string s) => s.Replace('/', '*').Replace('\\', '*');

		#endregion
		
		#region abstract field

		/// <summary>
		/// Keeps the chosen field under the three views a processor needs: the field itself, its
		/// string storage and its asset loader.
		/// </summary>
		internal abstract class FieldProcessor
		{
			public readonly BGField AssetLoaderField;
			protected readonly BGStorable<string> Storable;
			protected readonly BGAssetLoaderA AssetLoader;
			protected readonly Func<BGEntity> NewEntity;

			protected FieldProcessor(BGField assetLoaderField, BGEntity owner)
			{
				AssetLoaderField = assetLoaderField;
				Storable = (BGStorable<string>)assetLoaderField;
				AssetLoader = ((BGAssetLoaderA.WithLoaderI)assetLoaderField).AssetLoader;
				NewEntity = () => assetLoaderField.Meta.NewEntity();

				var meta = assetLoaderField.Meta;
				// For a nested table with an owner, new rows are created under that owner instead
				// of as free rows.
				if (meta is BGMetaNestedContract nested && owner != null)
				{
					NewEntity = () => nested.NewEntity(owner);
				}

			}

			public abstract bool TryAddEntity(FileInfo file, HashSet<string> existingAssets);

			/// <summary>
			/// By default any folder is accepted.
			/// </summary>
			public virtual void Validate()
			{

			}

		}

		#endregion

		#region resources

		/// <summary>
		/// Builds Resources paths relative to a folder named BGResources.PATH_DEFAULT_ASSETS, and
		/// checks each one by really loading the asset.
		/// </summary>
		internal class ResourcesFieldProcessor : FieldProcessor
		{
			private readonly MethodInfo loadMethod;

			public ResourcesFieldProcessor(BGField assetLoaderField, BGEntity owner) : base(assetLoaderField, owner)
			{
				//get generic method info
				loadMethod = typeof(BGAssetLoaderA).GetMethod(nameof(BGAssetLoaderResources.Load), new[] {typeof(string)}).MakeGenericMethod(assetLoaderField.ValueType);
			}

			/// <summary>
			/// Walks up from the directory, adding each folder name in front and joining with the
			/// platform separator. It returns the path found below the first folder named
			/// PATH_DEFAULT_ASSETS. For X/Icons/Ui, where X is that name, the result is Icons,
			/// separator, Ui. It returns null if it reaches Application.dataPath or the root first.
			/// </summary>
			private static string GetRelativeName(DirectoryInfo folders)
			{
				var name = BGStringUiTextExt.ENTRY_EMPTY;
				while (folders != null)
				{
					if (folders.FullName.Equals(Application.dataPath)) break;
					if (folders.Name.Equals(BGResources.PATH_DEFAULT_ASSETS))
					{
						return name;
					}

					if (name.Length > 0)
						name = Path.DirectorySeparatorChar + name;
					name = folders.Name + name;
					folders = folders.Parent;
				}

				return null;
			}

			/// <summary>
			/// Stops the tool when the chosen folder has no such folder above it.
			/// </summary>
			public override void Validate()
			{
				BGEditorUtility.ExitIf(GetRelativeName(new DirectoryInfo(folder)) == null, BGECSLocale.ErrorOutside);
			}

			/// <summary>
			/// The resource path is the relative folder plus the file name without its extension. A
			/// file is skipped if that path already exists or if the generic Load for the field's
			/// value type does not return a UnityEngine.Object. A new row gets the file name and
			/// the path.
			/// </summary>
			public override bool TryAddEntity(FileInfo file, HashSet<string> existingAssets)
			{
				var folderName = GetRelativeName(file.Directory);
				if (folderName == null) return false;
				string fileName = Path.GetFileNameWithoutExtension(file.Name);
				string resourceName = Path.Combine(folderName, fileName);
				if (existingAssets.Contains(Normalise(resourceName))) return false;
				if (loadMethod.Invoke(AssetLoader, new object[] {resourceName}) as UnityEngine.Object == null)
					return false;

				var newEntity = NewEntity();
				newEntity.Name = fileName;
				Storable.SetStoredValue(newEntity.Index, resourceName);
				return true;
			}
		}

		#endregion

		#region addressables

		/// <summary>
		/// Loads each file through AssetDatabase as the field's value type, then asks the loader
		/// manager for its addressable path. Only files that have such a path become rows.
		/// </summary>
		internal class AddressablesFieldProcessor : FieldProcessor
		{
			private readonly BGAssetLoaderManagerAddressables loaderManager = new();

			public AddressablesFieldProcessor(BGField assetLoaderField, BGEntity owner) : base(assetLoaderField, owner)
			{
			}

			public override bool TryAddEntity(FileInfo file, HashSet<string> existingAssets)
			{

				try
				{
					// Null when the file cannot be turned into a project-relative path.
					var relativePath = BGEditorUtility.GetRelativePath(file.FullName);
					if (relativePath == null) return false;

					var asset = AssetDatabase.LoadAssetAtPath(relativePath, AssetLoaderField.ValueType);

					if (asset == null) return false; // not an asset
					var assetPath = loaderManager.ResolvePath(AssetLoader, asset);

					if (assetPath == null) return false; // not an asset
					if (existingAssets.Contains(Normalise(assetPath))) return false;

					var newEntity = NewEntity();

					newEntity.Name = Path.GetFileNameWithoutExtension(file.FullName);

					Storable.SetStoredValue(newEntity.Index, assetPath);
					return true;
				}
				catch (Exception)
				{
					//ignore
					return false;
				}
			}
		}


		#endregion


	}


	/// <summary>
	/// Clears one field's values across a table, optionally limited to the selected rows.
	/// </summary>
	public class BGToolClearFieldValues : BGEntityTool
	{
		#region fields

		private BGField field;
		private bool selectedOnly;

		#endregion

		public override string Title => BGECSLocale.BGToolClearFieldValues_Title;
		public override string Description => BGECSLocale.BGToolClearFieldValues_Description;

		protected override Vector2 Size => new Vector2(400, 300);
		protected override bool RequireWindow => true;

		public override bool IsEnabled(BGMetaEntity meta) => !BGLocalizationUglyHacks.IsLocalesTable(meta);


		public override void Ui()
		{
			// Fields that are not read-only are offered, and so are string-stored fields even when
			// read-only.
			ShowField(Meta, field, OnFieldChanged, field => !field.ReadOnly || field is BGStorable<string>, BGECSLocale.FieldField, 120);
			BGEditorUtility.Horizontal(Render);
		}

		public override void DoIt()
		{
			BGEditorUtility.ExitIf(field == null, BGECSLocale.ErrorSelectSourceField);
			BGEditorUtility.ExitIf(field.IsDeleted, BGECSLocale.ErrorSelectNotDeleted);

			// With only-selected on, an empty selection stops the tool before anything is changed.
			BGEditorUtility.ExitIf(selectedOnly && Selection.Count == 0, BGECSLocale.ErrorNoSelectedObjects);
			var modding = BGAddonManagerModding.RepoProtection;

			// The second lambda filters rows: each must be selected when that option is on, and
			// must not be edit-protected for this field.
			Meta.ForEachEntity(e => field.ClearValue(e.Index),
				e => (!selectedOnly || Selection.IsSelected(e)) && (modding == null || !modding.IsEditDisabled(field.MetaId, field.Id, e.Id)));
		}

		public BGToolClearFieldValues()
		{
		}

		private void OnFieldChanged(BGField field)
		{
			this.field = field;
		}

		/// <summary>
		/// Draws the only-selected toggle next to the current selection count, so the user can see
		/// how many rows will be affected.
		/// </summary>
		private void Render()
		{
			selectedOnly = EditorGUILayout.Toggle(BGECSLocale.OnlySelectedCheckbox, selectedOnly, BGStyle.Editor_Toggle);
			GUILayout.Label(BGECSLocale.ErrorASelectedObjectsExist + Selection.Count + 
			                BGECSLocale.ErrorASelectedObjectsExist2, BGStyle.Editor_label);
		}
	}


}
