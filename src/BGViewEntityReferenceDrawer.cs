/*
 * Draws BGViewEntityReference fields as an entity button, limited to the entities of a chosen
 * view. When the property type starts with the generic prefix, an extra view-picker line sits
 * above the button. Otherwise the view comes from the target object's ViewIdConstraint. The
 * selection is stored as two upper/lower long pairs, and Resset writes them with undo.
 * GetPropertyHeight uses the same ViewOn test, so the height always matches the drawn lines.
 */
using System.Reflection;
using UnityEditor;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
    [CustomPropertyDrawer(typeof(BGViewEntityReference), true)]
    public class BGViewEntityReferenceDrawer : BGViewReferenceDrawer
    {
        public override void OnGUI(Rect position, SerializedProperty property, GUIContent label)
        {
            // Loads the default repo on demand so the GetView, GetMeta and entity lookups below
            // have data.
            if (!BGRepo.DefaultRepoLoaded) BGRepo.Load();
            bool hasView = ViewOn(property);

            SerializedProperty fieldMetaIdUpper = property.FindPropertyRelative(BGReferenceConstants.MetaConstraintUpper);
            SerializedProperty fieldMetaIdLower = property.FindPropertyRelative(BGReferenceConstants.MetaConstraintLower);
            SerializedProperty fieldIdConstraintUpper = property.FindPropertyRelative(BGReferenceConstants.IdConstraintUpper);
            SerializedProperty fieldIdConstraintLower = property.FindPropertyRelative(BGReferenceConstants.IdConstraintLower);


            BGMetaView view = null;

            EditorGUI.BeginProperty(position, label, property);
            try
            {
                // Draws the view picker on the top line; picking a different view clears all four
                // keys by calling Resset with null. The IdConstraint pair is passed as the meta id
                // and the MetaConstraint pair as the entity id, matching how they are read below.
                if (hasView) view = ShowView(new Rect(position){height = EditorGUIUtility.singleLineHeight}, property, label,
                    () => Resset(fieldIdConstraintUpper, fieldIdConstraintLower, fieldMetaIdUpper, fieldMetaIdLower, null));
                else if (!ExtractView(position, property, ref view)) return;

                using (BGUsingEditor.DisableGUI(view == null))
                {
                    Rect rect;
                    if (hasView)
                    {
                        // Places the second line one line height plus one spacing below the top.
                        rect = new Rect(position){y = position.y + EditorGUIUtility.singleLineHeight + EditorGUIUtility.standardVerticalSpacing, height = EditorGUIUtility.singleLineHeight};
                        rect = EditorGUI.PrefixLabel(rect, new GUIContent(NamesEditor.Entity));
                    }
                    else
                    {
                        rect = EditorGUI.PrefixLabel(position, label);
                    }

                    BGEntity entity = null;
                    if (view != null)
                    {
                        // An entity is resolved only when a view exists, the stored meta id is
                        // non-empty and found, and the entity id is non-empty. Otherwise the
                        // button shows NoneSelected in the error style.
                        BGId metaConstraint = new BGId(fieldIdConstraintUpper.longValue, fieldIdConstraintLower.longValue);
                        if (!metaConstraint.IsEmpty)
                        {
                            BGMetaEntity meta = BGRepo.I.GetMeta(metaConstraint);
                            if (meta != null)
                            {
                                BGId id = new BGId(fieldMetaIdUpper.longValue, fieldMetaIdLower.longValue);
                                if (!id.IsEmpty) entity = meta.GetEntity(id);
                            }
                        }
                    }

                    if (GUI.Button(rect, entity == null ? NamesEditor.NoneSelected : BGEditorUtility.GetEntityName(entity), entity == null ? BGStyle.ButtonError : BGStyle.Button))
                    {
                        // A navigation action may consume the click, in which case the picker is
                        // not opened.
                        if (BGEntityNavigation.OnNavigationButtonPressed(entity, BGEntityNavigation.EffectOrigin.RefField)) return;

                        // The picker offers only metas included in the view's mappings, starts at
                        // the current entity's meta and entity, and writes the selection back
                        // through Resset.
                        BGMetaManagerA.SelectEntity(
                            selected => Resset(fieldIdConstraintUpper, fieldIdConstraintLower, fieldMetaIdUpper, fieldMetaIdLower, selected),
                            meta => view.Mappings.IsIncluded(meta.Id),
                            entity?.Meta, entity);
                    }                    
                }
            }
            finally
            {
                EditorGUI.EndProperty();
            }

            BGEntityNavigation.ProcessEffect(BGEntityNavigation.EffectOrigin.RefField);
        }

        /// <summary>
        /// Records undo on the entity properties' target before any change. A null entity zeroes
        /// all four keys; otherwise the meta id and entity id are each split into a high and low
        /// long. ApplyModifiedProperties commits the result.
        /// </summary>
        internal static void Resset(SerializedProperty metaHigh, SerializedProperty metaLow, SerializedProperty entityHigh, SerializedProperty entityLow, BGEntity entity)
        {
            Undo.RecordObject(entityHigh.serializedObject.targetObject, Names.EntityAssignment);
            if (entity == null)
            {
                metaHigh.longValue = 0L;
                metaLow.longValue = 0L;
                entityHigh.longValue = 0L;
                entityLow.longValue = 0L;
            }
            else
            {
                entity.MetaId.ToLongKeys(out long keyHigh, out long keyLow);
                metaHigh.longValue = keyHigh;
                metaLow.longValue = keyLow;
                
                entity.Id.ToLongKeys(out keyHigh, out keyLow);
                entityHigh.longValue = keyHigh;
                entityLow.longValue = keyLow;
            }
            entityHigh.serializedObject.ApplyModifiedProperties();
        }

        public override float GetPropertyHeight(SerializedProperty property, GUIContent label)
        {
            if (ViewOn(property))
            {
                const int lines = 2;
                // Two lines plus one gap; for example, a line height of 18 and spacing of 2 gives
                // 18*2 + 2*1 = 38.
                return EditorGUIUtility.singleLineHeight * lines + EditorGUIUtility.standardVerticalSpacing* (lines - 1);
            }

            return EditorGUIUtility.singleLineHeight;
        }
        
        private static bool ViewOn(SerializedProperty property)
        {
            string propertyFullName = property.type;
            return propertyFullName.StartsWith(BGConsts.PropertyDrawerNameGenericPrefix);
        }
        
        /// <summary>
        /// Fails, after drawing an attention label, when the target is not a BGViewReference, its
        /// ViewIdConstraint is empty or the repo has no view with that id. Only on success is view
        /// set.
        /// </summary>
        protected static bool ExtractView(Rect position, SerializedProperty property, ref BGMetaView view)
        {
            MemberInfo memberInfo = null;
            if (!(BGMetaReferenceDrawer.GetTargetObjectOfProperty(property, ref memberInfo) is BGViewReference constraintRef))
            {
                GUI.Label(position, Names.CastFail, BGStyle.Attention);
                return false;
            }
        
            BGId constraint = constraintRef.ViewIdConstraint;
            if (constraint.IsEmpty)
            {
                GUI.Label(position, Names.EmptySelection, BGStyle.Attention);
                return false;
            }
            
        
            view = BGRepo.I.GetView(constraint);
            if (view == null)
            {
                GUI.Label(position, Names.NotFound+constraint+Names.ViewRef, BGStyle.Attention);
                return false;
            }
        
            return true;
        }        
    }
}
