/*
 * Shows a dropdown editor window for creating a key on a meta, or editing one. A key has a name, a
 * unique flag and an ordered set of fields, held in a BGKeyFieldsTable. Init copies the existing
 * key into these working values. ShowGui validates them before drawing, so the submit button can
 * be disabled while there is an error. Submit creates the key or updates only what changed, and
 * the window closes only when Submit reports success.
 */
using BansheeGz.BGDatabase;
using UnityEngine;
using UnityEditor;
using System;



namespace BansheeGz.BGDatabase.Editor {

	//create/edit key window
	public class BGKeyWindow: EditorWindow {
		
		/// <summary>
		/// Used both for the initial window size and for the table's starting height.
		/// </summary>
		private const int Height=300;

		private BGMetaEntity meta;
			//null => creation
		private BGKey key;

		private BGKeyFieldsTable table;
		
		
		private string keyName;
		private bool unique;

		public static void Open(BGMetaEntity meta, BGKey key){
			var windows=(BGKeyWindow)GetWindow(typeof(BGKeyWindow), true, va.apa.bD(), true);
			windows.Init(meta, key);

			Vector2 xy=GUIUtility.GUIToScreenPoint(Event.current.mousePosition);
			windows.ShowAsDropDown(new Rect(xy.x, xy.y, 2, 2), new Vector2(400, Height));
		}

		private void Init(BGMetaEntity meta, BGKey key) {
			titleContent = new GUIContent(va.apa.DT());
			this.meta=meta;
			this.key=key;
			// HeightProvider reads the window's current height each time, so the table follows
			// resizes.
			table=new BGKeyFieldsTable(meta, Height){HeightProvider = () => (int)position.height };
			
			if (key!=null){
				keyName=key.Name;
				unique=key.IsUnique;
				// The existing fields are copied into the table list, and the key itself changes
				// only when Submit calls SetFields.
				table.Fields.AddRange(key.FindFields());
			}
			else{
				unique=false;
				keyName=va.apa.Dt();
			}
		}

		private void OnGUI() {
			try {
				BGEditorUtility.UniformStyle(() => {
					//Check if config still exists
					if (meta==null || meta.IsDeleted || (key?.IsDeleted ?? false)){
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

			// Validation runs before the text field is drawn, so a name typed in this pass is
			// checked in the next pass.
			var error=GetError();

			BGEditorUtility.Horizontal(() => {
				if (BGEditorUtility.Button(va.apa.bH(), 100)) Close();
				BGEditorUtility.Label(va.apa.Le(), 70);
				keyName=EditorGUILayout.TextField(keyName, BGStyle.Editor_textField, GUILayout.ExpandWidth(true));
				// Thanks to short-circuiting, Submit runs only on a click, and Close runs only
				// when Submit returns true.
				using (BGUsingEditor.DisableGUI(error!=null)) if (BGEditorUtility.Button(va.apa.LF(), 100) && Submit()) Close();
			});

			unique=EditorGUILayout.Toggle(va.apa.DU(), unique, BGStyle.Editor_Toggle);
			
			if (error==null) BGEditorUtility.Label(va.apa.Du());
			else GUILayout.Label(error, BGStyle.Attention);
			
			table.Gui();

		}
		
		/// <summary>
		/// Same order as the index window: empty name, no fields, creation-only checks, name rules,
		/// then clashes with another key, a field or an index.
		/// </summary>
		private string GetError(){
			string error=null;
			if (string.IsNullOrEmpty(keyName)) error=va.apa.DP();
			else if (table.Fields.Count==0) error=va.apa.DV();
			else try{
				if (key==null){
					meta.CheckFieldName(keyName);
					BGUtil.CheckNameForNewMetaObjectWithException(keyName);
				}
			}
			catch(Exception e){
				error=e.Message;
			}

			if (error==null){
				
				error=BGMetaObject.CheckName(keyName);

				if (error==null){
					
					var key=meta.GetKey(keyName, false);
					if (key!=null && (this.key==null || !Equals(this.key, key))) error=va.apa.Dr()+keyName+va.apa.Dq();
					else if (meta.HasField(keyName)) error=va.apa.DR()+keyName+va.apa.Dq();
					else if (meta.HasIndex(keyName)) error=va.apa.DQ()+keyName+va.apa.Dq();

				}
			}
			return error;
		}

		/// <summary>
		/// The second delegate given to CatchException sets ok to false, which keeps the window
		/// open.
		/// </summary>
		private bool Submit() {
			bool ok=true;
			
			BGEditorUtility.CatchException(() => {
				if (key==null){
					var created=new BGKey(keyName, table.Fields.ToArray());
					// Uniqueness is set after construction, from the toggle.
					created.IsUnique=unique;
				}
				else{
					if (!string.Equals(keyName, key.Name)) key.Name=keyName;
					if (unique!=key.IsUnique) key.IsUnique=unique;
					key.SetFields(table.Fields);
				}
				
			}, () => { ok=false; }, null, true);

			return ok;
		}
	}

}
