/*
 * Provides the editor UI for a field that relates one entity to at most one entity in another
 * table. `Edit` draws a button labelled with the related entity's name, with a sprite preview when
 * the target table has a sprite field. A click either navigates to the entity or opens a chooser
 * popup that writes the picked entity into the field. The sprite field, its loader manager and the
 * name field are cached in instance fields and are recomputed only when a different field object
 * is edited. For nested tables, `GetButtonText` extends the label by walking up the owner
 * relations.
 */
using System;
using BansheeGz.BGDatabase;
using UnityEditor;
using UnityEngine;
using Object = UnityEngine.Object;

namespace BansheeGz.BGDatabase.Editor{
    #region BGFieldManagerRelationSingle

	public class BGFieldManagerRelationSingle : BGFieldManagerRelationA{
        #region fields

        /// <summary>
        /// The field for which the cached sprite and name lookups below were computed.
        /// </summary>
        private BGFieldRelationSingleContract lastMeta;
        
        private BGFieldUnitySprite spriteField;
        private BGAssetLoaderManagerA spriteManager;
        
        private BGField<string> nameField;

        #endregion
        #region inherited

        public override string SettingsToString(BGField field){
            var f = (BGFieldRelationSingleContract) field;
            
            return string.Format(Res.EntityToStr, f.To.Name, f.IsReversedListOrderIgnored, f.OnEntityDeleteMode);
        }
        
		public override void Edit(BGEntityViewContext context, BGField field, BGEntity entity, BGFieldViewContext fieldContext){
            BGFieldRelationSingleContract newf = (BGFieldRelationSingleContract) field;
            var related = newf.To;
            
            // One manager instance can draw several fields, so the cached lookups are refreshed
            // whenever the edited field changes.
            if (lastMeta != newf){
                lastMeta = newf;
                
                spriteField = BGSpriteEditor.GetSpriteField(related);
                spriteManager = spriteField == null ? null : BGAssetLoaderManagerA.GetManager(spriteField.AssetLoader.GetType());


                if (BGEditorUtility.IsMetaHasCustomNameField(related)){
                    var customNameField = related.GetField(BGSettingsEditor.Model.GetNameFieldId(related.Id), false) as BGField<string>;//custom field can be bool or not created yet (if meta changed between sessions)
                    nameField = customNameField ?? related.NameField;
                }
                else{
                    nameField = related.NameField;
                }
                
            }
            
            

            var value = newf[entity.Index];
            
            string buttonText;
            if (!BGFieldManagerWithButtonA.GetTextFromTextProvider(ButtonTextProvider, field, entity, out buttonText)){
                // A missing value shows a not-defined label. A present value shows its name, or a
                // fixed text when no name field exists. An empty name falls back to an id marker
                // followed by the entity index, for example index 5 gives the marker then 5.
                buttonText = Res.NotDefined;
                if (value != null){
                    buttonText = nameField == null ? Res.UseFieldGetValueTo : nameField[value.Index];
                    if (string.IsNullOrEmpty(buttonText)) buttonText = Res.IdMarker + value.Index;
                    if (BGMetaNested.IsNestedRelation(newf))
                        buttonText = GetButtonText(value, buttonText);
                }
            }
            
            //show texture button if needed
            var r = false;
            // The preview uses the cached sprite field and loader manager; the button is drawn
            // with a preview only when a sprite is actually found.
            var preview = BGSpriteEditor.GetSprite(spriteField, value, spriteManager);
            if (preview != null && preview.sprite != null){
                Rect r1;
                // `r` is set inside the drawing callback, so it holds the click state once this
                // call returns.
                BGEditorUtility.ButtonWithPreview(fieldContext, out r1, ()=> r = GUILayout.Button(buttonText, BGFieldManagerWithButtonA.GetButtonStyle(fieldContext.Last, value != null), fieldContext.Options), p=> BGSpriteEditor.ShowValueWithAspectRatio(p, preview.sprite, true, (int)fieldContext.Height, true, false, preview.editor.GetFilterMode(preview.sprite, preview.parentObject)));
            }
            else{
                r = GUILayout.Button(buttonText, BGFieldManagerWithButtonA.GetButtonStyle(fieldContext.Last, value != null), fieldContext.Options);
            }
            if (!r) return;

            
            
            context.SetLastEditRequestEntityId(entity.Id, field.Id);
            BGEditorUtility.ResetKeyboardControl();
            
            // The navigation origin depends on whether the field is drawn in the editor or in a
            // table.
            var origin = context.Mode == BGEntityViewContext.ModeEnum.Editor ? BGEntityNavigation.EffectOrigin.Inspector : BGEntityNavigation.EffectOrigin.TableRelation;
            // When navigation handles the click, no chooser window is opened.
            if (BGEntityNavigation.OnNavigationButtonPressed(value, origin)) return;
            
            
            var repository = BGMetaManagerA.GetManager(related.GetType());
            var entityChoser = repository.GetEntityChoser(related);
            if (value != null) entityChoser.Selected = value;
            // `OnSelect` sets this flag, and the popup callback closes the window after the draw
            // in which the selection happened.
            var selected = false;
            entityChoser.OnSelect = e => {
                context.SetLastUpdatedFieldId(field.Id);
                newf[entity.Index] = e;
                selected = true;
            };
            
            //create a new entity button
            entityChoser.Toolbar        = ()=>{
                if (!GUILayout.Button(new GUIContent(Res.NewEntityButton, Res.NewEntityButtonHelp), BGStyle.Button)) return;
                    
                var newEntity = newf.To.NewEntity();
                    
                //assign the new entity to this field
                if (Event.current.button!=1) field.SetValue(entity, newEntity);
                    
                //and open entity details window
                BGEntityEditWindow.OpenWindow(newEntity);
            };
            
            Open(field, entity);
            var windowTitle = BGPopup2.GetPopup(Res.ChooseEntityTitle + entity.FullName + Res.ForPopupTitle, p=> {
                entityChoser.Gui();
                if (selected) p.Close();
            }, null, w=> BGEditorUtility.SaveWindowPosition(w, Res.ChooseEntityTitle));
			BGEditorUtility.ShowWindowWithPosition(windowTitle, Res.ChooseEntityTitle, BGSettingsEditor.Model.SRWidthProp, BGSettingsEditor.Model.SRHeightProp);
		}
        /// <summary>
        /// Walks up through nested tables to the first non-nested one. At each level it appends a
        /// separator and the owner entity's name, or prefixes a dot when there is no owner. Once
        /// the owner is null, every higher level also adds a dot.
        /// </summary>
        private string GetButtonText(BGEntity value, string buttonText){
            buttonText = buttonText ?? Res.Presentation;

            var meta = value.Meta;

            while (true){
                var nested = meta as BGMetaNestedContract;
                if (nested == null) break;

                if (value == null) buttonText = Res.Dot + buttonText;
                else{
                    value = nested.OwnerRelation[value.Index];
                    if (value == null) buttonText = Res.Dot + buttonText;
                    else buttonText = buttonText + Res.BGMetaEntity + BGEditorUtility.GetEntityName(value);
                }

                meta = nested.Owner;
            }


            return buttonText;
        }
        #endregion

        #region internal
        
        public override BGField NewField(BGMetaEntity meta, string name, BGMetaEntity related){
            return new BGFieldRelationSingle(meta, name, related);
        }
        #endregion
    }
    #endregion

}
