/*
 * Lists a meta's keys in a table. Rows come from entity.FindKeys, and clicking a row or "add new"
 * opens BGKeyWindow in edit or create mode. Columns show the ID, the name, the joined field names
 * and the config text, plus edit and delete buttons. Each width setter writes to the shared editor
 * settings and fires a change notice, so the layout persists.
 */
using BansheeGz.BGDatabase;
using UnityEditor;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor {

	/// <summary>
	/// Keys list for meta table
	/// </summary>
	public class BGTableMetaKeys: BGTableView<BGKey>{
		private readonly BGMetaEntity entity;

		public BGTableMetaKeys(BGMetaEntity entity) : base(()=>entity.FindKeys(), key=>BGKeyWindow.Open(entity, key), ()=>BGKeyWindow.Open(entity, null), BGStyle.CellButtonLB, BGStyle.ButtonDelete){
			this.entity=entity;
			
			
			Columns.Add(new BGColumn<BGKey>("ID",
				f=>f.Id, 
				()=>BGSettingsEditor.Model.ColumnWidthKeyId,
				f=>{
					BGSettingsEditor.Model.ColumnWidthKeyId=f;
					BGSettingsEditor.FireChange();
				}
			));
			
			
			Columns.Add(new BGColumn<BGKey>(va.apa.bQ(),
				f=>f.Name, 
				()=>BGSettingsEditor.Model.ColumnWidthKeyName,
				f=>{
					BGSettingsEditor.Model.ColumnWidthKeyName=f;
					BGSettingsEditor.FireChange();
				}
			));
			
			Columns.Add(new BGColumn<BGKey>(va.apa.ax(),
				key=>{
					var fields=key.FindFields();
					var result=new System.Text.StringBuilder();
					foreach (var field in fields){
						if (result.Length!=0) result.Append(va.apa.cS());
						result.Append(field.Name);
					}
					return result.ToString();
				}, 
				()=>BGSettingsEditor.Model.ColumnWidthKeyFields,
				f=>{
					BGSettingsEditor.Model.ColumnWidthKeyFields=f;
					BGSettingsEditor.FireChange();
				}
			));
			
			Columns.Add(new BGColumn<BGKey>(va.apa.bJ(),
				key=>key.ConfigToString(), 
				()=>BGSettingsEditor.Model.ColumnWidthKeyConfig,
				f=>{
					BGSettingsEditor.Model.ColumnWidthKeyConfig=f;
					BGSettingsEditor.FireChange();
				}
			));
			

			
			
			Columns.Add(new BGButtonColumn<BGKey>(va.apa.Lc(), 
					va.apa.K(), 
					key => BGKeyWindow.Open(entity, key), 
					BGStyle.ButtonEdit, 
					60));

			Columns.Add(new BGButtonColumn<BGKey>(va.apa.Lf(), 
					va.apa.K(), 
					key => BGEditorUtility.Confirm(BGUtil.Format(va.apa.LG(), key.Name), key.Delete), 
					BGStyle.ButtonDelete, 
					60));
			
			CellHeight=BGEditorUtility.MinRowHeight;
			AddNewText="Add new key";
		}
	}
}
