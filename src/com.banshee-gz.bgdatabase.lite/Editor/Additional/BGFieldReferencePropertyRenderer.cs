/*
 * Draws a property for BGCellReference and its subclasses, adding an entity row and a value
 * preview to the table and field rows handled by the base drawer. The entity id is stored as a
 * string in the field subproperty and is resolved against the chosen table. Entities can be set
 * through a chooser button or by drag and drop, and a drop from a different table rewrites the
 * table id and clears the field id.
 */
using BansheeGz.BGDatabase;
using System;
using System.Linq;
using System.Reflection;
using UnityEditor;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
    //entity reference
    [CustomPropertyDrawer(typeof(BGCellReference), true)]
    public class BGCellReferenceRenderer : BGFieldReferenceDrawer
    {
        protected override void AdditionalProperties(bool isBase, Rect position, GUIContent label, BGMetaEntity meta, SerializedProperty property, SerializedProperty fieldProp)
        {
            var field = property.FindPropertyRelative(nameof(BGFieldReference.field));

            Rect pos;

            // In the full layout the entity row sits on the third line, two lines and two spacings
            // down; otherwise it takes the whole position with the given label.
            if (isBase)
            {
                pos = new Rect(position)
                {
                    y = position.y + EditorGUIUtility.singleLineHeight * 2 + EditorGUIUtility.standardVerticalSpacing * 2,
                    height = EditorGUIUtility.singleLineHeight,
                };
                pos = EditorGUI.PrefixLabel(pos, new GUIContent(BGDatabaseLocalization.Entity));
            }
            else pos = EditorGUI.PrefixLabel(position, label);

            BGEntity entity = null;
            if (meta != null)
            {
                var metaIdString = field.stringValue;
                // An empty parsed id leaves entity null, so the button shows the not-active label.
                var id = BGMetaReferenceDrawer.GetId(metaIdString);
                if (!id.IsEmpty) entity = meta.GetEntity(id);
            }

            if (GUI.Button(pos, entity == null ? BGDatabaseLocalization.NotActive : BGEditorUtility.GetEntityName(entity), entity == null ? BGStyle.ButtonError : BGStyle.Button))
            {
                // The chooser opens only when a table is known.
                if (meta != null) BGMetaManagerA.GetManager(meta.GetType()).ChoseObject(meta, entity => BGEntityReferenceDrawer.SetReference(field, entity));
            }

            // Dropping is allowed even when the property is drawn disabled; GUI.enabled is
            // restored at the end.
            var enabled = GUI.enabled;

            GUI.enabled = true;

            BGEntityDragNDrop.DragArea(pos, dropped =>
            {
                // A dropped entity from another table, or with no table set, is refused when
                // MetaIdConstraint is set and differs. Otherwise the entity id and table id are
                // stored and the field id is cleared, since it belonged to the old table.
                if (meta == null || meta.Id != dropped.MetaId)
                {
                    MemberInfo memberInfo = null;
                    var cellReference = BGMetaReferenceDrawer.GetTargetObjectOfProperty(property, ref memberInfo) as BGCellReference;
                    if (!cellReference.MetaIdConstraint.IsEmpty && dropped.MetaId != cellReference.MetaIdConstraint)
                    {
                        BGEditorUtility.ShowInfo(BGDatabaseLocalization.EntityTableIsNotAllowed, true);
                        return;
                    }

                    Undo.RecordObject(field.serializedObject.targetObject, BGDatabaseLocalization.Fields);
                    field.stringValue = dropped.Id.ToString();
                    fieldProp.stringValue = null;
                    property.FindPropertyRelative(BGDatabaseLocalization.MetaId).stringValue = dropped.MetaId.ToString();
                    field.serializedObject.ApplyModifiedProperties();
                    return;
                }

                // For the same table, only the entity reference changes.
                BGEntityReferenceDrawer.SetReference(field, dropped);
            });

            // With i = 3 the preview row starts three lines and three spacings down, filling the
            // fourth line that GetPropertyHeight reserves.
            const int i = 3;

            var pos2 = EditorGUI.PrefixLabel(new Rect(position)
            {
                y = position.y + EditorGUIUtility.singleLineHeight * i + EditorGUIUtility.standardVerticalSpacing * i,
                height = EditorGUIUtility.singleLineHeight
            }, new GUIContent(BGDatabaseLocalization.Entity));

            // The text stays BadType unless the table, entity and parsed field id all resolve;
            // then the cell value at the entity's index is shown.
            var text = BGDatabaseLocalization.BadType;
            if (meta != null && entity != null)
            {
                var fieldProp2 = fieldProp;

                BGId fieldId;
                if (BGId.TryParse(fieldProp2.stringValue, out fieldId))
                {
                    var meta2 = meta.GetField(fieldId, false);
                    if (meta2 != null)
                    {
                        var value = meta2.GetValue(entity.Index);
                        text = value == null ? BGDatabaseLocalization.EmptyValue : BGDatabaseLocalization.ValueOfType + value;
                    }
                }
            }

            GUI.Label(pos2, text);

            GUI.enabled = enabled;
        }

        public override float GetPropertyHeight(SerializedProperty property, GUIContent label) =>
            IsBase(property) ? EditorGUIUtility.singleLineHeight * 4 + EditorGUIUtility.standardVerticalSpacing * 3 : EditorGUIUtility.singleLineHeight;

        /// <summary>
        /// The full four-line layout is chosen by the prefix of the serialized type name.
        /// </summary>
        protected override bool IsBase(SerializedProperty property) => property.type.StartsWith(BGDatabaseLocalization.CellReference);
    }
}
