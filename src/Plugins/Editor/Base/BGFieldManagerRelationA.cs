/*
 * Base class for relation field managers. Open fires the OnOpen event, and the add handler gathers
 * the related meta, the reversed-order flag and the delete mode. It passes creation to the
 * subclass's NewField and then applies those settings to the result. GetNameField resolves which
 * string field names a meta's entities, and GetEditSettings opens a popup that edits the same two
 * relation settings via DrawRelationSettings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BansheeGz.BGDatabase;
using UnityEditor;
using UnityEngine;
using FieldType = System.Type;

namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>
    /// base class for relation field manager
    /// </summary>
    public abstract class BGFieldManagerRelationA : BGFieldManagerA, BGFieldManagerA.PopupEditorI, BGFieldManagerWithButtonI
    {
        /// <summary>
        /// fires before field was open
        /// </summary>
        public event Action<object,BGField,BGEntity> OnOpen; 
        
        /// <summary>
        /// Backing field for ButtonTextProvider; derived classes can read it, outside code can only
        /// assign it.
        /// </summary>
        BGButtonTextProviderI buttonTextProvider;
        /// <summary>
        /// provider for button text
        /// </summary>
        public BGButtonTextProviderI ButtonTextProvider { protected get => buttonTextProvider; set => buttonTextProvider = value; }



        ///<inheritdoc/>
        public override bool CanReceiveKeyboardFocus => false;
        
        /// <summary>
        /// you should generate field of corresponding type and return it here
        /// </summary>
        public abstract BGField NewField(BGMetaEntity owner, string name, BGMetaEntity related);


        ///Open edit field...
        public void Open(BGField field, BGEntity entity)
        {
            // Open only raises the event; with no subscribers nothing happens.
            OnOpen?.Invoke(this,field,entity);
        }


        ///<inheritdoc cref="BGFieldManagerA.GetAddHandler"/>
        public override AddHandler GetAddHandler()
        {
            // The handler is bound to this manager so AddField creates the field through this
            // subclass's NewField.
            return new AddHandlerRelation(this);
        }
        

        ///<inheritdoc/>
        protected class AddHandlerRelation : AddHandler
        {
            protected readonly BGFieldManagerRelationA manager;
            /// <summary>
            /// Selected in OnGui and required non-null and not deleted by AddField.
            /// </summary>
            protected BGMetaEntity related;
            /// <summary>
            /// These two values persist across OnGui passes and are written onto the new field
            /// after it is created.
            /// </summary>
            protected bool reverseListOrderIgnored;
            protected BGEntityDeleteRelationMode onDeleteEntityMode;

            public AddHandlerRelation(BGFieldManagerRelationA manager)
            {
                this.manager = manager;
            }

            ///<inheritdoc/>
            public override void OnGui(BGMetaEntity meta, FieldType fieldType)
            {
                // Metas are listed sorted by name; picking one stores it in related.
                BGObjectWithNameList<BGMetaEntity>.ShowSelectButton("Related Entity Type", "Metas",
                                                                    () => BGRepo.I.FindMetas().OrderBy(m => m.Name).ToList(),
                                                                    related,
                                                                    m => related = m);
                reverseListOrderIgnored = GUILayout.Toggle(reverseListOrderIgnored, new GUIContent("Ignore Reversed List Order", "If checked, then List Reversed Data Order settings is ignored for related entities."),BGStyle.Editor_toggle);
                
                // The toggle is checked only for DeleteRelation; unchecking maps back to
                // KeepRelation.
                onDeleteEntityMode = GUILayout.Toggle(onDeleteEntityMode == BGEntityDeleteRelationMode.DeleteRelation, new GUIContent("Delete Entity With Relation", "If checked, then when this entity is deleted, related entity is deleted too."), BGStyle.Editor_toggle) ? BGEntityDeleteRelationMode.DeleteRelation: BGEntityDeleteRelationMode.KeepRelation;
            }

            ///<inheritdoc/>
            public override void AddField(BGMetaEntity meta, string name, FieldType fieldType)
            {
                if (related == null || related.IsDeleted) throw new BGException("Select related entity");
                // The cast requires NewField to return a field that implements
                // BGAbstractRelationI.
                var field = (BGAbstractRelationI)manager.NewField(meta, name, related);
                field.IsReversedListOrderIgnored = reverseListOrderIgnored;
                field.OnEntityDeleteMode = onDeleteEntityMode;
            }
        }
        
        public static BGField<string> GetNameField(BGMetaEntity meta)
        {
            BGField<string> res = null;
            // The editor settings may assign a custom name field per meta; an empty id means none
            // is configured.
            var nameFieldId =  BGSettingsEditor.Model.GetNameFieldId(meta.Id);
            if (!nameFieldId.IsEmpty)
            {
                // A configured id that is missing or not a string field is ignored.
                var f = meta.GetField(nameFieldId) as BGField<string>;
                if (f!=null) res = f;
            }

            // For example, with no configured id, or one pointing to an int field, the meta's own
            // NameField is returned.
            return res ?? meta.NameField;
        }

        public override Action<BGField> GetEditSettings()
        {
            Action<BGField> a = field =>
                                {
                                    // The popup is 400 by 80, and the relation settings are drawn
                                    // in a single horizontal row.
                                    BGPopup.Popup("Nested Settings",
                                                  400,
                                                  80,
                                                  popup => BGEditorUtility.Horizontal(() =>
                                                                                      {
                                                                                          var f = (BGAbstractRelationI)field;
                                                                                          DrawRelationSettings(f);
                                                                                      }));
                                };
            return a;
        }

        internal static void DrawRelationSettings(BGAbstractRelationI relation)
        {
            relation.IsReversedListOrderIgnored = GUILayout.Toggle(relation.IsReversedListOrderIgnored, new GUIContent("Ignore Reversed List Order", "If checked, then List Reversed Data Order settings is ignored for related entities."),BGStyle.Editor_toggle);
            // Both settings are written back to the relation on every GUI pass, with the same
            // bool-to-enum mapping as the add handler.
            relation.OnEntityDeleteMode = GUILayout.Toggle(relation.OnEntityDeleteMode == BGEntityDeleteRelationMode.DeleteRelation, new GUIContent("Delete Entity With Relation", "If checked, then when this entity is deleted, related entity is deleted too."), BGStyle.Editor_toggle) ? BGEntityDeleteRelationMode.DeleteRelation: BGEntityDeleteRelationMode.KeepRelation;
            
        }
    }
}
