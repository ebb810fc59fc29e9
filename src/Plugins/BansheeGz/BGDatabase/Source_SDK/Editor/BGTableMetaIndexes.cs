/*
 * Lists a meta's indexes in a table. The base constructor gets the row source, a row handler that
 * opens BGIndexWindow for that index, and an add handler that opens it for creation. Column widths
 * are stored in the editor settings under the key-table width entries, so both tables share them.
 * Each width change fires a settings change.
 */
using BansheeGz.BGDatabase;
using UnityEditor;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor {

	/// <summary>
	/// Indexes list for meta table
	/// </summary>
	public class BGTableMetaIndexes: BGTableView<BGIndex>{
		private readonly BGMetaEntity entity;

		public BGTableMetaIndexes(BGMetaEntity entity) : base(()=>entity.FindIndexes(), index=>BGIndexWindow.Open(entity, index), ()=>BGIndexWindow.Open(entity, null), BGStyle.CellButtonLB, BGStyle.ButtonDelete){
			this.entity=entity;
			
			
			Columns.Add(new BGColumn<BGIndex>("ID",
				f=>f.Id, 
				()=>BGSettingsEditor.Model.ColumnWidthKeyId,
				f=>{
					BGSettingsEditor.Model.ColumnWidthKeyId=f;
					BGSettingsEditor.FireChange();
				}
			));
			
			
			Columns.Add(new BGColumn<BGIndex>(va.apa.bQ(),
				f=>f.Name, 
				()=>BGSettingsEditor.Model.ColumnWidthKeyName,
				f=>{
					BGSettingsEditor.Model.ColumnWidthKeyName=f;
					BGSettingsEditor.FireChange();
				}
			));
			
			Columns.Add(new BGColumn<BGIndex>("Field",
				f=>f.Field?.Name ?? va.apa.BZ(), 
				()=>BGSettingsEditor.Model.ColumnWidthKeyFields,
				f=>{
					BGSettingsEditor.Model.ColumnWidthKeyFields=f;
					BGSettingsEditor.FireChange();
				}
			));
			
			Columns.Add(new BGButtonColumn<BGIndex>(va.apa.Lc(), 
					"Edit", 
					index => BGIndexWindow.Open(entity, index), 
					BGStyle.ButtonEdit, 
					70));

			Columns.Add(new BGButtonColumn<BGIndex>(va.apa.LD(), 
					va.apa.K(), 
					index => BGEditorUtility.Confirm(BGUtil.Format(va.apa.Ld(), index.Name), index.Delete), 
					BGStyle.ButtonDelete, 
					70));
			
			CellHeight=BGEditorUtility.MinRowHeight;
			AddNewText="Add new index";
		}
	}
}
