/*
 * Provides the editor UI for a field that relates one entity to a list of entities in another
 * table. It formats the field's settings as text, draws one button per entity cell, and on click
 * opens a popup with a split pane: the left side lists the entities already related, and the right
 * side is an entity chooser for the target table. Both sides read and write the same per-entity
 * list through the field indexer `f[entity.Index]`, and every change records the field id on the
 * view context. Settings editing and field creation go through a settings popup and a nested add
 * handler that copies the duplicate, list-order and delete-mode options onto the new field.
 */
using System;
using System.Collections.Generic;
using BansheeGz.BGDatabase;
using UnityEditor;
using UnityEngine;
using Object = UnityEngine.Object;

namespace BansheeGz.BGDatabase.Editor{

    #region BGFieldManagerRelationMultiple

	public class BGFieldManagerRelationMultiple : BGFieldManagerRelationA{

        /// <summary>
        /// Pixels subtracted from the current left pane width to get the width of the
        /// related-entities table.
        /// </summary>
        private const int Gap = 18;
        /// <summary>
        /// Starting width of the left pane, applied in the `RelationSplitPane` constructor.
        /// </summary>
        private const int LeftPaneWidth = 320;

        #region inherited
        
        public override string SettingsToString(BGField field){
            var f = (BGFieldRelationMultipleContract) field;
            
            // Joins two formatted parts: the target table name and duplicates flag, then the
            // list-order flag and the delete mode.
            return string.Format(Res.TableToStr, f.To.Name, f.AllowDuplicates) + string.Format(Res.TableToStrRelationOrderIgnored, f.IsReversedListOrderIgnored, f.OnEntityDeleteMode);
        }
        
		public override void Edit(BGEntityViewContext context, BGField field, BGEntity entity, BGFieldViewContext fieldContext){
            var f = (BGFieldRelationMultipleContract) field;
            var entities = f[entity.Index];
            
            // The button style depends on whether this cell currently holds any related entities.
            var buttonNotEmpty = !BGUtil.IsEmpty(entities);

            string buttonText;
            // Text from a button text provider, when one supplies it, replaces the default text
            // built from the related entities' names.
            if (!BGFieldManagerWithButtonA.GetTextFromTextProvider(ButtonTextProvider, field, entity, out buttonText)){
                buttonText = BGEditorUtility.GetButtonText(entities, BGEditorUtility.GetEntityName);
            }
            var rClicked = GUILayout.Button(new GUIContent(buttonText, buttonText), BGFieldManagerWithButtonA.GetButtonStyle(fieldContext.Last, buttonNotEmpty), fieldContext.Options);
            // The rest of the method runs only on the frame in which the button was clicked.
            if(!rClicked) return;
            
            context.SetLastEditRequestEntityId(entity.Id, field.Id);
            BGEditorUtility.ResetKeyboardControl();

            // The getter re-reads the list on each call, so the table shows entities added by the
            // chooser; writes go back through the indexer and mark the field as updated.
            var relatedEntities = new BGRelatedEntitiesTable(
                () => f[entity.Index],
                e => {
                    f[entity.Index] = e;
                    context.SetLastUpdatedFieldId(f.Id);
                },
                () => 302, context
                
            );
            
            var repository = BGMetaManagerA.GetManager(f.To.GetType());
            var entityChoser = repository.GetEntityChoser(f.To);
            entityChoser.ClearValueDisabled = true;
            // When duplicates are not allowed, hides entities already in this cell's list. The
            // list is re-read on every call, so an entity disappears from the chooser as soon as
            // it is added.
            entityChoser.Filter = t => {
                if (f.AllowDuplicates) return true;
                var current = f[entity.Index];
                return current == null || !current.Contains(t);
            };
            var scrollView = new BGScrollView.DefaultScrollView(entityChoser.Gui, false, false);

            // Built lazily on the first popup draw, because the clear, select and right-click
            // handlers need the popup instance in order to close it.
            RelationSplitPane splitPane = null;
            Open(field, entity);
			var windowTitle = BGPopup2.GetPopup(Res.ManageRelatedEntitiesTitle + entity.Name + Res.Dot + field.Name + Res.ForPopupTitle, popup => {
                if (splitPane == null){
                    // Clearing removes the whole value for this entity, marks the field updated
                    // and closes the popup.
                    relatedEntities.OnClear = () => {
                        f.ClearValue(entity.Index);
                        
                        context.SetLastUpdatedFieldId(field.Id);
                        
                        popup.Close();
                    };
                    
                    splitPane = new RelationSplitPane(new BGView.DefaultView(() => BGEditorUtility.Horizontal(() => BGEditorUtility.Vertical(relatedEntities.Gui))), 
                        new BGView.DefaultView(() => BGEditorUtility.Vertical(scrollView.Gui)));
                    
                    // Tracks the pane's current left width; with the starting 320 pixels, the
                    // table gets 320 - 18 = 302.
                    relatedEntities.getWidth = () => (int)splitPane.GetLeftWidth() - Gap;
                    
                    // A null selection is ignored. If the navigation handler consumes the
                    // selection, the popup closes instead of adding. Otherwise the entity is
                    // appended, and a new list is created when the cell had none.
                    entityChoser.OnSelect = e => {
                        if (e == null) return;

                        if (BGEntityNavigation.OnNavigationButtonPressed(e,BGEntityNavigation.EffectOrigin.Inspector)){
                            popup.Close();
                            return;
                        }
                        
                        var list = f[entity.Index];
                        if (list == null){
                            list = new List<BGEntity>();
                        }
                        list.Add(e);
                        // Assigning through the indexer stores the list in the field, which is
                        // required when the list was just created.
                        f[entity.Index] = list;

                        // Resetting the chooser's selection lets the same entity be picked again,
                        // for example when duplicates are allowed.
                        entityChoser.Selected = null;
                        context.SetLastUpdatedFieldId(field.Id);
                        
                        // Ends the current IMGUI pass right after the data changed, so the rest of
                        // this frame's layout is not drawn with the old state.
                        GUIUtility.ExitGUI();
                    };
                    // Returns true when navigation handled the right-click and the popup was
                    // closed, and false to let the table handle the click itself.
                    relatedEntities.RightClickInterceptor = e => {
                        if (BGEntityNavigation.OnNavigationButtonPressed(e,BGEntityNavigation.EffectOrigin.Inspector)){
                            popup.Close();
                            return true;
                        }
                        
                        return false;
                    };
                }
                splitPane.Gui();
            }, null, w => BGEditorUtility.SaveWindowPosition(w, Res.ManageRelatedEntitiesTitle));
            // The window opens at the position saved by the close callback above, with its size
            // taken from the multiple-relation width and height settings.
            BGEditorUtility.ShowWindowWithPosition(windowTitle, Res.ManageRelatedEntitiesTitle, BGSettingsEditor.Model.MRWidthProp, BGSettingsEditor.Model.MRHeightProp);
		}
        
        public override Action<BGField> GetEditSettings(){
            return f => {
                var field = (BGFieldRelationMultipleContract) f;
                
                BGPopup.Popup(Res.Ok, 500, 200, p=> {
                    
                    DrawRelationSettings((BGAbstractRelationI) field);
                    var rCurrentValue = GUILayout.Toggle(field.AllowDuplicates, Res.AllowDuplicates, BGStyle.Editor_toggle);
                    // Turning duplicates on applies at once. Turning them off applies only after
                    // the user confirms.
                    if (rCurrentValue != field.AllowDuplicates){
                        if (rCurrentValue){
                            field.AllowDuplicates = true;
                        }
                        else{
                            BGEditorUtility.Confirm(Res.DontAllowDuplicates, ()=> {
                                field.AllowDuplicates = false;
                            });
                            
                        }
                    }
                }, null, null, null);
            };
        }
        public override AddHandler GetAddHandler(){
            return new AddHandlerRelation(this);
        }

        public override BGField NewField(BGMetaEntity meta, string name, BGMetaEntity related){
            return new BGFieldRelationMultiple(meta, name,related);
        }
        
        
        #endregion

        #region internal
		/// <summary>
		/// Extends the base relation add dialog with a duplicates toggle and copies all chosen
		/// options onto the created field.
		/// </summary>
		private class AddHandlerRelation : BGFieldManagerRelationA.AddHandlerRelation{
            bool allowDuplicates;
            public AddHandlerRelation(BGFieldManagerRelationA that):base(that){
            }
            
            
            public override void OnGui(BGMetaEntity meta, Type fieldType){
                base.OnGui(meta, fieldType);
                
                allowDuplicates = GUILayout.Toggle(allowDuplicates, Res.AllowDuplicates, BGStyle.Editor_toggle);
            }
            public override void AddField(BGMetaEntity meta, string name, Type fieldType){
                // Fails when no target table is chosen or the chosen table was deleted. `related`,
                // `reverseListOrderIgnored` and `onDeleteEntityMode` come from the base handler.
                if (related == null || related.IsDeleted) throw new BGException(Res.ErrorForeignIsNull);
                var field = (BGFieldRelationMultipleContract)manager.NewField(meta, name, related);
                field.AllowDuplicates = allowDuplicates;
                field.IsReversedListOrderIgnored = reverseListOrderIgnored;
                field.OnEntityDeleteMode = onDeleteEntityMode;
            }
		}

        #region misc
        /// <summary>
        /// The left pane starts at `LeftPaneWidth`. Its height is read from the multiple-relation
        /// height setting on every call, so changes to that setting take effect.
        /// </summary>
        public class RelationSplitPane :  BGSplitPane<BGView.DefaultView, BGView.DefaultView>{
            public RelationSplitPane(BGView.DefaultView leftView, BGView.DefaultView rightView):base(leftView,rightView){
                SetLeftWidth(LeftPaneWidth);
                HeightGetter = () => BGSettingsEditor.Model.MRHeightProp;
            }

        }
        #endregion
        #endregion
    }
    #endregion

}
