/*
 * Draws the inline cell editor for a two-dimensional bool field, plus its settings popup and its
 * field-creation handler. A stored value shows as a summary button (size, true and false counts)
 * beside a remove button. An empty value shows a plain button. Pressing either records the edit
 * request, seeds an empty value from the configured default size, and opens
 * BGFieldManagerBool2dWindow. The settings popup edits the default rows, columns and axis-swap
 * flag, and can transpose every stored value. Bool2dAddHandler holds the sizes chosen when the
 * field is created and copies them onto the new field.
 */
using UnityEngine;
using UnityEditor;
using System;
using BansheeGz.BGDatabase;
using System.Linq;
using static System.String;

namespace BansheeGz.BGDatabase.Editor
{
    
    /// <summary>
    /// Manager for bool[,] field
    /// </summary>
    public class BGFieldManagerBool2d : BGFieldManagerA
    {
        /// <inheritdoc />
        public override void Edit(BGEntityViewContext context, BGField field, BGEntity entity, BGFieldViewContext fieldContext)
        {
            var fieldBool2d = (BGFieldBool2d) field;
            var value = fieldBool2d[entity.Index];
            // False both for null and for arrays with no elements, so a 0x5 array (Length 0) is
            // treated as empty.
            var hasValue = value?.Length > 0;
            var open = false;

            if (hasValue)
            {

                // The full width is saved here so the finally block can restore it after the
                // context is narrowed for the two buttons.
                var width = fieldContext.Width;
                try
                {

                    // Narrows the context to one square row-height cell so the remove button sits
                    // left of the summary.
                    fieldContext.Set(BGEditorUtility.MinRowHeight, fieldContext.Height); //remove button
                    if (BGEditorUtility.RemoveButton(fieldContext))
                    {
                        //clear value
                        fieldBool2d[entity.Index] = null;
                        // Resets the hot control and rebuilds any open window's table from the
                        // now-null value. The return skips the summary for a value that no longer
                        // exists.
                        BGEditorUtility.ResetHotControl();
                        BGFieldManagerBool2dWindow.Refresh();
                        return;
                    }

                    // The summary button gets the width left over after the remove button.
                    fieldContext.Set(width - BGEditorUtility.MinRowHeight, fieldContext.Height);

                    // These are raw array dimensions, counted the same way whether or not SwapAxis
                    // is set.
                    var rows = value.GetLength(0);
                    var columns = value.GetLength(1);
                    
                    // Counts the true cells; the false count is derived as total minus true. For
                    // example, a 3x4 array with 5 true cells reports 5 and 7.
                    var trueCells = 0;
                    for (var row = 0; row < rows; row++)
                        for (var column = 0; column < columns; column++)
                            if (value[row, column]) trueCells++;
                
                    open = GUILayout.Button(Format(BGL.eng.Z15582585834879622587_1(),value.GetLength(0), value.GetLength(1), trueCells, rows*columns-trueCells), BGFieldManagerWithButtonA.GetButtonStyle(fieldContext.Last, true), fieldContext.Options);
                }
                finally
                {
                    // Runs even when GUI code throws (for example ExitGUIException), so the shared
                    // context never keeps the narrowed width.
                    fieldContext.Set(width, fieldContext.Height);
                }
            }
            else
            {
                open = GUILayout.Button(BGL.eng.Z10941044735321652830(), BGFieldManagerWithButtonA.GetButtonStyle(fieldContext.Last, false), fieldContext.Options);
            }

            // The rest runs only on the frame in which one of the buttons was clicked.
            if (!open) return;

            BGEditorUtility.ResetKeyboardControl();
            // Records this entity and field ids on the entity view context before the editor
            // window opens.
            context.SetLastEditRequestEntityId(entity.Id, field.Id);

            //set config default value
            if (!hasValue && fieldBool2d.DefaultRows > 0 && fieldBool2d.DefaultColumns > 0)
            {
                // This only runs for an empty value with both defaults positive; otherwise the
                // window opens on the existing or null value. With SwapAxis the first dimension
                // holds columns, so DefaultRows 2 and DefaultColumns 5 give bool[5,2].
                fieldBool2d[entity.Index] =
                fieldBool2d.SwapAxis
                    ? new bool[fieldBool2d.DefaultColumns, fieldBool2d.DefaultRows]
                    : new bool[fieldBool2d.DefaultRows, fieldBool2d.DefaultColumns];
            }

            
            BGFieldManagerBool2dWindow.Open(fieldBool2d, entity);
            
        }

        /// <inheritdoc />
        public override Action<BGField> GetEditSettings()
        {
            // The field settings UI is the popup drawn by ShowForValue.
            return ShowForValue;
        }

        /// <summary>
        /// After a confirmation, transposes every non-empty stored value. It does not change
        /// SwapAxis itself; the caller pairs it with that toggle.
        /// </summary>
        private void TransposeValues(BGFieldBool2d fieldBool2d)
        {
            // Only entities with a non-empty array are collected; null and zero-length values are
            // left as they are.
            var entities = fieldBool2d.Meta.FindEntities(entity => fieldBool2d[entity.Index]?.Length > 0);

            if (entities.Count == 0)
            {
                // Shows a message and stops when there is nothing to transpose, so no confirmation
                // is shown.
                BGEditorUtility.ShowInfo(BGL.eng.Z14182575441618944291(),true);
                return;
            }
            
            // The prompt shows how many entities will change out of the total. The transposition
            // itself runs only inside the confirm callback.
            BGEditorUtility.Confirm(
                Format(BGL.eng.Z5844213629088776264_1(), entities.Count, fieldBool2d.Meta.CountEntities),
                () =>
                {
                    foreach (var entity in entities)
                    {
                        var value = fieldBool2d[entity.Index];
                        // Swaps the dimensions so that newValue[j,i] = value[i,j]; for example, a
                        // 2x3 array becomes 3x2.
                        var newValue = new bool[value.GetLength(1), value.GetLength(0)];
                        for (var i = 0; i < value.GetLength(0); i++)
                        for (var j = 0; j < value.GetLength(1); j++)
                            newValue[j, i] = value[i, j];

                        // The new array replaces the old one through the field indexer rather than
                        // being edited in place.
                        fieldBool2d[entity.Index] = newValue;
                    }

                    BGEditorUtility.ShowInfo(BGL.eng.Z699555929203989139(),true);
                }
            );
        }

        /// <inheritdoc />
        public override AddHandler GetAddHandler()
        {
            return new Bool2dAddHandler();
        }

        private void ShowForValue(BGField field)
        {
            var fieldBool2d = (BGFieldBool2d) field;
            
            // The callback runs on every GUI pass of the 400x80 popup, and each control writes
            // straight onto the field.
            BGPopup.Popup(BGL.eng.Z16637635697959811177(), 400, 80, popup =>
                {
                    BGEditorUtility.IntField(
                        new GUIContent(BGL.eng.rB(), BGL.eng.rb()),
                        fieldBool2d.DefaultRows, value => fieldBool2d.DefaultRows = value
                    );
                    BGEditorUtility.IntField(
                        new GUIContent(BGL.eng.rC(), BGL.eng.rc()),
                        fieldBool2d.DefaultColumns, value => fieldBool2d.DefaultColumns = value
                    );

                    
                    BGEditorUtility.Horizontal(() =>
                    {
                        // Toggling SwapAxis does not reshape existing arrays; the button beside it
                        // transposes them to match.
                        BGEditorUtility.EditorToggle(
                            new GUIContent(BGL.eng.rD(), BGL.eng.rd()),
                        fieldBool2d.SwapAxis, value => fieldBool2d.SwapAxis = value);

                        //apply config button
                        if (BGEditorUtility.Button(new GUIContent(BGL.eng.rE(), BGL.eng.re())))
                            TransposeValues(fieldBool2d);
                    });
                        
                }
            );


        }

        /// <summary>
        /// Holds the size and axis choices made in the add-field dialog until the field is created.
        /// </summary>
        class Bool2dAddHandler : AddHandler
        {
            /// <summary>
            /// The defaults start at 1x1 with no axis swap.
            /// </summary>
            private int defaultRows = 1;
            private int defaultColumns = 1;
            private bool swapAxis;
            
            public override void OnGui(BGMetaEntity meta, Type fieldType)
            {
                BGEditorUtility.IntField(
                    new GUIContent(BGL.eng.rB(), BGL.eng.rb()),
                    defaultRows,
                    value => defaultRows = value
                );
                BGEditorUtility.IntField(
                    new GUIContent(BGL.eng.rC(), BGL.eng.rc()),
                    defaultColumns,
                    value => defaultColumns = value
                );
                BGEditorUtility.EditorToggle(
                    new GUIContent(BGL.eng.rD(), BGL.eng.rd()), 
                    swapAxis, 
                    value => swapAxis = value
                );
            }

            /// <summary>
            /// Creates the field for the given meta and name, then copies the dialog values onto
            /// it.
            /// </summary>
            public override void AddField(BGMetaEntity meta, string name, Type fieldType)
            {
                var fieldBool2d = new BGFieldBool2d(meta, name);
                fieldBool2d.DefaultRows = defaultRows;
                fieldBool2d.DefaultColumns = defaultColumns;
                fieldBool2d.SwapAxis = swapAxis;
            }
        }        
        
    }
}
