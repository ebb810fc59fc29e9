/*
 * Editor tool that scans the open scene for prefab instances and adds a table entity for each
 * source prefab not yet stored in the chosen prefab field. DoIt picks an asset manager matching
 * the field's loader and collects the stored values into a set. It then resolves each instance's
 * source asset to a loader path and creates an entity for each new path.
 */
using System;
using System.Collections.Generic;
using BansheeGz.BGDatabase;
using UnityEditor;
using UnityEngine;
using Object = UnityEngine.Object;

namespace BansheeGz.BGDatabase.Editor
{
	/// <summary>
	/// Adds Prefabs from scene, that have not been imported into db yet
	/// </summary>
	public class BGToolPrefabScanScene : BGEntityTool
	{
#region Fields

		private BGFieldUnityPrefab fieldPrefab;
		
#endregion
#region Properties

		public override string Title => "Prefab scan from scene";
		protected override Vector2 Size => new Vector2(400, 200);
		protected override bool RequireWindow => true;
		public override string Description => "Scan scene for prefabs and add them to the entity table.";

#endregion
#region Methods

		public override void Ui()
		{
			ShowField(Meta, fieldPrefab, c => fieldPrefab = (BGFieldUnityPrefab) c, c => c is BGFieldUnityPrefab, "Prefab field", 120);
		}

		public override void DoIt()
		{
			if (fieldPrefab==null) throw new Exception("fieldPrefab is null");
			BGAssetLoaderManagerA assetManager;
			
			switch (fieldPrefab.AssetLoader)
			{
				// Only Resources and Addressables loaders are supported; any other loader throws.
				case BGAssetLoaderResources loader: assetManager=new BGAssetLoaderManagerResources(); break;
				case BGAssetLoaderAddressables loader: assetManager=new BGAssetLoaderManagerAddressables(); break;
				default:
					throw new ArgumentOutOfRangeException();
			}
			
			var table = new HashSet<string>();
			
			Meta.ForEachEntity(c =>
			{
				var value = fieldPrefab.GetStoredValue(c.Index);
				table.Add(value);
			});	
			
			var prefabs = Object.FindObjectsOfType<GameObject>();
			var counter = 0;
			foreach (var prefab in prefabs)
			{
				var res = PrefabUtility.GetCorrespondingObjectFromSource(prefab);
				if(res==null) continue;
				
				var path=assetManager.ResolvePath(fieldPrefab.AssetLoader, res);
				// Unresolvable assets are skipped. Because HashSet.Add returns false for known
				// paths, several instances of one prefab yield a single entity.
				if(path==null || !table.Add(path)) continue;
				var e = Meta.NewEntity();
				fieldPrefab.SetStoredValue(e.Index, path);
				counter++;	
			}

			EditorUtility.DisplayDialog("Done !", $"Created {counter} entities", "Ok");
		}
#endregion

	}
}
