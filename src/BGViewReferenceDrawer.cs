/*
 * Draws BGViewReference fields as a button that names the selected view and opens a popup picker.
 * The view id is stored as two long properties. ShowView also serves derived drawers: it returns
 * the resolved view and runs their onChange callback when a new view is picked.
 */
using System;
using UnityEditor;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
    [CustomPropertyDrawer(typeof(BGViewReference))]
    public class BGViewReferenceDrawer : PropertyDrawer
    {
        public override void OnGUI(Rect position, SerializedProperty property, GUIContent label)
        {
            ShowView(position, property, label, null);
        }
        
        protected BGMetaView ShowView(Rect viewRect, SerializedProperty property, GUIContent label, Action onChange)
        {        
            SerializedProperty constraintRefMetaId = property.FindPropertyRelative(BGReferenceConstants.ViewIdConstraint);
            SerializedProperty constraintRefLong = property.FindPropertyRelative(BGReferenceConstants.ViewIdConstraintLong);
        
            BGMetaView view = null;
            // When both longs are zero the id is empty, so no lookup happens and the button shows
            // NoneSelected in the error style.
            BGId constraintId = new BGId(constraintRefMetaId.longValue, constraintRefLong.longValue);
            if (!constraintId.IsEmpty)
            {
                view = BGRepo.I.GetView(constraintId);
            }

            viewRect = EditorGUI.PrefixLabel(viewRect, label);


            if (GUI.Button(viewRect, view == null ? NamesEditor.NoneSelected : view.Name, view == null ? BGStyle.ButtonError : BGStyle.Button))
            {
                // Declared before the local function so Resset can close the picker; it is
                // assigned before the popup can call back.
                BGMetaPickerA_MetaView metaPicker = null;

                void Resset(BGMetaView newView)
                {
                    Undo.RecordObject(property.serializedObject.targetObject, Names.ViewReferenceAssignment);
                    if (newView == null)
                    {
                        constraintRefMetaId.longValue = 0L;
                        constraintRefLong.longValue = 0L;
                    }
                    else
                    {
                        newView.Id.ToLongKeys(out long keyHigh, out long keyLow);
                        constraintRefMetaId.longValue = keyHigh;
                        constraintRefLong.longValue = keyLow;
                    }

                    // onChange runs before ApplyModifiedProperties so its writes are committed
                    // too. The picker is then closed, and ExitGUI aborts the current GUI pass
                    // after the change.
                    onChange?.Invoke();
                    property.serializedObject.ApplyModifiedProperties();
                    metaPicker.Close();
                    GUIUtility.ExitGUI();
                }


                metaPicker = new BGMetaPickerA_MetaView(view, null){OnSelect = Resset};

                BGPopup.Popup(NamesEditor.SelectView, 400f, 500f, b => metaPicker.OnGUI_Popup(b));
            }    
            return view;
        }
    }
}
