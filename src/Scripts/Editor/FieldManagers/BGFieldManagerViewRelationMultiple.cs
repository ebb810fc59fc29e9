/*
 * Provides the editor UI for a field that relates an entity to several entities through a view. It
 * shows the shared relation settings in a popup, formats the view name with the list-order flag
 * and delete mode, and creates fields with the view-relation add dialog.
 */
using System;
using BansheeGz.BGDatabase;
using UnityEditor;
using UnityEngine;
using Object = UnityEngine.Object;

namespace BansheeGz.BGDatabase.Editor{
    #region BGFieldManagerViewRelationManyMultiple

	public class BGFieldManagerViewRelationMultiple : BGFieldManagerManyRelationsMultiple{

        #region inherited
        public override Action<BGField> GetEditSettings(){
            return f => {
                var field = (BGFieldViewRelationMultiple) f;
                
                BGPopup.Popup(Res.SaveSettings_message, 400, 80, p=> {
                    BGFieldManagerRelationA.DrawRelationSettings((BGAbstractRelationI) field);
                }, null, null, null);
            };
        }
        
        public override string SettingsToString(BGField field){
            var f = (BGFieldViewRelationMultiple) field;
            
            return string.Format(Res.EntityToStr, f.View.Name, f.IsReversedListOrderIgnored, f.OnEntityDeleteMode);
        }

        #endregion

        #region internal
        public override AddHandler GetAddHandler()                  {
            // The dialog passes the chosen view and options, and the field is constructed with the
            // list-order flag and delete mode set.
            return new BGFieldManagerViewRelationSingle.AddHandlerViewRelationMultiple((meta, name, view, reverseListOrderIgnored, onDeleteEntityMode) => {
                var field = new BGFieldViewRelationMultiple(meta, name, view){
                    IsReversedListOrderIgnored  = reverseListOrderIgnored,
                    OnEntityDeleteMode          = onDeleteEntityMode
                };
            });
        }
        #endregion
    }
    #endregion


}
