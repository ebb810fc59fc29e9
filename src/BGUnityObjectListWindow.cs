/*
 * Editor window that shows the object list table for one field and entity. Open reuses the window,
 * disposes any previous table and binds the new field, entity and the field's current loader.
 * OnGUI shows only a notice once the field or entity is deleted or the field's loader is no longer
 * the bound one. OnDestroy disposes the table.
 */
using BansheeGz.BGDatabase;
using UnityEditor;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
	public class BGUnityObjectListWindow : EditorWindow
	{
		private BGFieldUnityObjectList _field;
		private BGEntity _entity;

		private BGUnityObjectListTable _table;
		private BGAssetLoaderA _loader;

		public static void Open(BGFieldUnityObjectList field, BGEntity entity)
		{
			var window = GetWindow<BGUnityObjectListWindow>();
			// GetWindow returns the existing instance when one is open, so its old table is
			// disposed before being replaced.
			if (window._table != null) window._table.Dispose();
			window.titleContent = new GUIContent(va.apa.Cy());
			window._field = field;
			window._entity = entity;
			window._loader = field.AssetLoader;
			window._table = new BGUnityObjectListTable(field, entity)
			{
				HeightProvider = () => (int) window.position.height
			};
			window.Show();
		}

		private void OnGUI()
		{
			try
			{
				BGEditorUtility.UniformStyle(() =>
				{
					if (_field == null || _field.IsDeleted || _entity == null || _entity.IsDeleted ||
					    _loader != _field.AssetLoader)
					{
						BGEditorUtility.HelpBox(va.apa.aZ(), MessageType.Info);
						return;
					}

					Gui();
				});
			}
			catch (ExitGUIException)
			{
				Repaint();
				throw;
			}
		}

		private void OnDestroy()
		{
			if (_table != null) _table.Dispose();
		}

		private void Gui()
		{
			BGEditorUtility.Horizontal(() =>
			{
				BGEditorUtility.Label(va.apa.CZ() + _field.FullName + va.apa.Cz() + _entity.Index + va.apa.cA() +
				                      BGEditorUtility.GetEntityName(_entity));
				GUILayout.FlexibleSpace();
				if (BGEditorUtility.Button(va.apa.ca(), 60)) Close();
			});
			_table.Gui();
		}
	}
}
