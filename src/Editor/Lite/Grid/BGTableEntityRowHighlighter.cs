using System;
using UnityEditor;
using UnityEngine;

// Support for highlighting selected cell and row

namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>
    /// Tracks which row is current and which cell is selected by comparing IMGUI control ids issued
    /// between the start and end of each row or cell, then tints cells during Repaint.
    /// </summary>
    public class BGTableEntityRowHighlighter
    {
        #region static feilds

        // if true - will print debug info for rows and cells
        private const bool DEBUG = false;

        // focused row texture
        private static Texture2D SelectedRowTexture1X1;

        public static Texture2D SelectedTexture
        {
            get { return BGEditorUtility.Texture1X1(ref SelectedRowTexture1X1, () => BGEditorPrefs.GuiSkin == 1 ? BGEditorPrefs.SelectedRowColorDS : BGEditorPrefs.SelectedRowColor); }
        }

        #endregion

        #region work variables

        private static Texture2D CurrentRowTexture1X1;

        // row we are editing in this moment ("editing" sort of means - we use controls like textareas etc)
        private BGId currentRowId;

        // selected field
        private BGId selectedFieldId;

        private int controlIdStarted;
        private BGEntitySelection selection;

        private static Texture2D CurrentRowTexture
        {
            get { return BGEditorUtility.Texture1X1(ref CurrentRowTexture1X1, () => BGEditorPrefs.GuiSkin == 1 ? BGEditorPrefs.CurrentRowColorDS : BGEditorPrefs.CurrentRowColor); }
        }

        public BGEntitySelection Selection
        {
            set
            {
                selection = value;
                // Assigning a selection also clears the current row and selected field.
                EditField(BGId.Empty, BGId.Empty);
            }
        }

        private static int controlId
        {
            // GetControlID issues a new id, so subtracting 1 gives the id issued just before this
            // call. The row and cell ranges below are built from these values.
            get { return GUIUtility.GetControlID(FocusType.Passive) - 1; }
        }

        // last fiels showntat 'edit mode' (first control so far the only one)
        private int lastControlIdShown;

        private BGEntityViewContext.ViewSource viewSource;

        public BGEntityViewContext.ViewSource ViewSource
        {
            set { viewSource = value; }
        }

        #endregion

        public void Reset()
        {
            // The textures are static and shared by every highlighter, so resetting one instance
            // clears them for all tables.
            if (SelectedRowTexture1X1 != null)
            {
                UnityEngine.Object.DestroyImmediate(SelectedRowTexture1X1);
                SelectedRowTexture1X1 = null;
            }
            if (CurrentRowTexture1X1 != null)
            {
                UnityEngine.Object.DestroyImmediate(CurrentRowTexture1X1);
                CurrentRowTexture1X1 = null;
            }
        }

        public void Started()
        {
            //if we clicked on the table but not on a row - remove highlight
            if (Event.current.type == EventType.MouseDown && Event.current.button == 0 && GUIUtility.keyboardControl == 0 && GUIUtility.hotControl == 0)
                EditField(BGId.Empty, BGId.Empty);
        }

        public void RowStarted(BGEntity entity)
        {
            controlIdStarted = controlId;
        }

        public void RowEnded(BGEntity entity)
        {
            var endedId = controlId;

            // The hot control takes precedence. The keyboard control is checked only when the hot
            // control does not fall inside this row.
            if (!CheckEndRow(entity, GUIUtility.hotControl, endedId))
                CheckEndRow(entity, GUIUtility.keyboardControl, endedId);
        }

        public void BeforeShowData()
        {
        }

        public void AfterShowData()
        {
            var entityId = viewSource.LastEditRequestEntityId;
            // Runs only when the request differs from the current row, so the emulated click
            // resets the hot control once rather than every frame.
            if (!entityId.IsEmpty && currentRowId != entityId)
            {
                //we are emulating a click, which means resetting all hot and keyboard controls
                EditField(entityId, viewSource.LastEditRequestFieldId);
                BGEditorUtility.ResetHotControl();
            }
        }

        public void FieldPostProcess(BGEntity entity, BGFieldViewContext context, BGTableView<BGEntity>.Column column)
        {
            var endedId = controlId;

            if (endedId > 0)
            {
                if (!EndField(context, GUIUtility.hotControl, endedId, true, column))
                    EndField(context, GUIUtility.keyboardControl, endedId, false, column);

                // The end of this cell becomes the lower bound of the next cell's id range in
                // EndField.
                lastControlIdShown = endedId;
            }

            //optimization! if not a repaint - do nothing
            if (!BGEditorUtility.EventIsRepaint)
                return;

            // The selected cell itself is never tinted.
            if (column is BGFieldColumnI fc && fc.Field.Id == selectedFieldId && entity.Id == currentRowId)
                return;

            // Selection colour takes precedence over the current-row colour.
            if (selection.IsSelected(entity))
                GUI.DrawTextureWithTexCoords(context.LastRect, SelectedTexture, new Rect(0, 0, 1, 1));
            else if (entity.Id == currentRowId)
                GUI.DrawTextureWithTexCoords(context.LastRect, CurrentRowTexture, new Rect(0, 0, 1, 1));
        }

        private void EditField(BGId entityId, BGId fieldId)
        {
            // viewSource may be null; the local row and field state is updated either way.
            if (viewSource != null)
            {
                viewSource.LastEditRequestEntityId = entityId;
                viewSource.LastEditRequestFieldId = fieldId;
            }
            currentRowId = entityId;
            selectedFieldId = fieldId;
        }

        #region private

        /*
         * if last ended control was row - set this row as current
         */

        bool CheckEndRow(BGEntity entity, int ending, int endedId)
        {
            //not a row, quit
            if (endedId <= controlIdStarted || ending <= controlIdStarted || ending >= endedId)
                return false;

            EditField(entity.Id, viewSource.LastEditRequestFieldId);
            return true;
        }

        bool EndField(BGFieldViewContext context, int ending, int endedId, bool hot, BGTableView<BGEntity>.Column column)
        {
            //cell - it has to have Field reference
            if (!(column is BGFieldColumnI))
                return false;

            // not a row
            if (ending <= controlIdStarted)
                return false;

            //not a cell
            if (ending <= lastControlIdShown || ending > endedId)
                return false;

            selectedFieldId = ((BGFieldColumnI)column).Field.Id;
            return true;
        }

        #endregion
    }
}
