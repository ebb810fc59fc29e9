/*
 * Shows a small dropdown editor window near the mouse for creating a new index on a meta, or
 * editing an existing one. Open positions the window and calls Init, which copies the index name
 * and field into working fields, or sets a default name when creating. Each OnGUI pass first
 * checks that the meta and index still exist, then ShowGui draws the name box and field picker.
 * GetError validates the working values, and the submit button appears only when there is no
 * error; it creates or updates the index and closes.
 */
using BansheeGz.BGDatabase;
using UnityEngine;
using UnityEditor;
using System;




namespace BansheeGz.BGDatabase.Editor {
	//create/edit index window
	public class BGIndexWindow: EditorWindow {

		/// <summary>
		/// Owning meta; it is also used for the field list and for the name checks.
		/// </summary>
		private BGMetaEntity meta;
			//null => creation
		private BGIndex index;

		/// <summary>
		/// Working copies edited by the GUI; they are written back only when the button is pressed.
		/// </summary>
		private string indexName;
		private BGField field;
		private readonly BGTableFocusController.TransferFocus transferFocus=new BGTableFocusController.TransferFocus(true);

		public static void Open(BGMetaEntity meta, BGIndex index){
			var windows=(BGIndexWindow)GetWindow(typeof(BGIndexWindow), true, va.apa.Dl(), true);
			windows.Init(meta, index);
			
			// Relies on Event.current, which Unity sets only while it is processing a GUI event,
			// so Open must be called from GUI code.
			Vector2 xy=GUIUtility.GUIToScreenPoint(Event.current.mousePosition);
			windows.ShowAsDropDown(new Rect(xy.x, xy.y, 2, 2), new Vector2(360, 140));
				
			
			
		}

		private void Init(BGMetaEntity meta, BGIndex index) {
			titleContent = new GUIContent(va.apa.Dl());
			this.meta=meta;
			this.index=index;
			if (index!=null){
				indexName=index.Name;
				field=index.Field;
			}
			else 
				indexName=va.apa.DM();

		}

		private void OnGUI() {
			try {
				BGEditorUtility.UniformStyle(() => {
					//Check if config still exists
					if (meta==null || meta.IsDeleted || (index?.IsDeleted ?? false)){
						BGEditorUtility.HelpBox(va.apa.aW(), MessageType.Info);
						return;
					}
					
					ShowGui();
					
				});
			}//if we are in OnGUI, Repaint won't work, so it throws an exception 
			catch (ExitGUIException){
				Repaint();
				throw;
			}
		}



		private void ShowGui(){

			transferFocus.Start();
			indexName=EditorGUILayout.TextField(va.apa.Dm(), indexName, BGStyle.Editor_textField, GUILayout.ExpandWidth(true));
			transferFocus.End();

			// Only fields that pass BGIndex.IsFieldSupportedAsIndex are offered, and the picked
			// one is stored in field.
			BGObjectWithNameList<BGField>.ShowSelectButton(
				va.apa.DN(),
				va.apa.Dn(),
				()=>meta.FindFields(null, BGIndex.IsFieldSupportedAsIndex),  
				field, 
				m=>field=m);

			// While there is an error, the method returns before drawing the button, so invalid
			// input cannot be submitted.
			var error=GetError();
			if (!string.IsNullOrEmpty(error)){
				GUILayout.Label(error, BGStyle.Attention);
				return;
			}

			

			if (BGEditorUtility.Button(index==null ? va.apa.Do() : va.apa.DO())) BGEditorUtility.CatchException(() => {
				if (index==null)
					new BGIndex(indexName, field);
				else {
					// The name is assigned only when it changed.
					if (!string.Equals(indexName, index.Name)) index.Name=indexName;
					index.Field=field;
				}
				Close();
			}, null, null, true);
		}


		/// <summary>
		/// Checks run in this order: empty name, missing field, creation-only checks, general name
		/// rules, then clashes with another index, a field or a key. For example, editing index
		/// "Score" without renaming it finds the same index and passes, but renaming it to an
		/// existing field "Score" fails.
		/// </summary>
		private string GetError(){
			string error=null;
			if (string.IsNullOrEmpty(indexName)) error=va.apa.DP();
			else if (field==null) error=va.apa.Dp();
			else try{
				if (index==null){
					meta.CheckFieldName(indexName);
					BGUtil.CheckNameForNewMetaObjectWithException(indexName);
				}
			}
			catch(Exception e){
				error=e.Message;
			}

			if (error==null){
				error=BGMetaObject.CheckName(indexName);
				if (error==null){
					
					// This local shadows the field, and this.index tells the edited index apart
					// from a different index with that name.
					var index=meta.GetIndex(indexName, false);
					if (index!=null && (this.index==null || !Equals(this.index, index))) error=va.apa.DQ()+indexName+va.apa.Dq();
					else if (meta.HasField(indexName)) error=va.apa.DR()+indexName+va.apa.Dq();
					else if (meta.HasKey(indexName)) error=va.apa.Dr()+indexName+va.apa.Dq();
				}
			}
			
			return error;
		}
	}

}
