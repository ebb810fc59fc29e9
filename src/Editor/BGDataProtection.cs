/*
 * Draws the toolbar and cell overlays for editing repository protection flags in the table editor.
 * The toolbar toggles protection painting on or off and picks one of three paint modes. While
 * painting is on, header and cell hooks tint cells by whether editing is disabled and draw an icon
 * for any explicit flag. Pressing the mouse on a cell or row marker applies the current mode, and
 * holding it down keeps applying it as the pointer crosses further cells. Nothing is shown or
 * painted when no protection object exists or BGDeltaManager.Ok is true.
 */
using System;
using BansheeGz.BGDatabase;
using UnityEditor;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
    public class BGDataProtectionUI
    {
        /// <summary>
        /// Both tints are created once on first use and cached in the static fields: pure green or
        /// red at 10 percent alpha.
        /// </summary>
        private static Texture2D greenT => BGEditorUtility.Texture1X1(ref greenTexture, () => new Color(0f, 1f, 0f, .1f));
        private static Texture2D redT => BGEditorUtility.Texture1X1(ref redTexture, () => new Color(1f, 0f, 0f, .1f));

        private readonly BGModdingRepoProtection repoProtection;
        private readonly Action reset;
        private readonly Func<bool> isDeltaOn;

        private bool on;
        private DataProtectionPaintEnum paint = DataProtectionPaintEnum.Enable;
        private bool checkClear;
        private bool clearEdit;
        private bool toggleDelete;

        private readonly GUIContent protectionModeButton =
            new GUIContent(BGDBLoc.ProtectionFlags, BGDBLoc.ProtectionFlagsTooltip);

        private readonly GUIContent addMode =
            new GUIContent(BGDBLoc.ProtectionFlags, BGDBLoc.ProtectionFlagsAddTooltip);

        private readonly GUIContent removeMode =
            new GUIContent(BGDBLoc.ProtectionFlags, BGDBLoc.ProtectionFlagsRemoveTooltip);

        private readonly GUIContent clearMode =
            new GUIContent(BGDBLoc.ProtectionFlags, BGDBLoc.ProtectionFlagsClearTooltip);

        public BGDataProtectionUI(BGMetaEntity meta, BGModdingRepoProtection repoProtection, Func<bool> isDeltaOn, Action reset)
        {
            this.repoProtection = repoProtection;
            this.isDeltaOn      = isDeltaOn;
            this.reset          = reset;
        }

        public BGModdingRepoProtection RepoProtection => repoProtection;

        /// <summary>
        /// True whenever a protection object exists, even while painting is switched off.
        /// </summary>
        public bool On => repoProtection != null;

        public void Gui()
        {
            if (repoProtection == null || BGDeltaManager.Ok) return;

            GUILayout.Space(4);
            if (GUILayout.Button(protectionModeButton, on ? BGStyle.ButtonProtectionOn : BGStyle.ButtonProtectionOff,
                BGEditorUtility.OptionsToolBarButton))
            {
                // Toggling painting calls the reset callback and exits the GUI pass so that the
                // layout rebuilt on the next pass matches the new state.
                on = !on;
                reset();
                BGEditorUtility.ExitGui();
            }

            if (!on) return;
            // The three mode buttons appear only while painting is on, and only the active mode
            // uses its highlighted style.
            if (GUILayout.Button(addMode,
                paint == DataProtectionPaintEnum.Enable ? BGStyle.ButtonProtectionAddOn : BGStyle.ButtonProtectionAddOff,
                BGEditorUtility.OptionsToolBarButton))
            {
                paint = DataProtectionPaintEnum.Enable;
            }

            if (GUILayout.Button(removeMode,
                paint == DataProtectionPaintEnum.Disable
                    ? BGStyle.ButtonProtectionRemoveOn
                    : BGStyle.ButtonProtectionRemoveOff, BGEditorUtility.OptionsToolBarButton))
            {
                paint = DataProtectionPaintEnum.Disable;
            }

            if (GUILayout.Button(clearMode,
                paint == DataProtectionPaintEnum.Clear ? BGStyle.ButtonProtectionClearOn : BGStyle.ButtonProtectionClearOff,
                BGEditorUtility.OptionsToolBarButton))
            {
                paint = DataProtectionPaintEnum.Clear;
            }
        }

        /// <summary>
        /// Draws a square icon, one row high, at the left of the header when the field has an
        /// explicit protection setting; None draws nothing.
        /// </summary>
        public void ProcessHeader(BGField field, Rect headerRect)
        {
            if (RepoProtection == null) return;
            var state = RepoProtection.GetFieldEdit(field.MetaId, field.Id);
            var mark = toMarkf(state);
            if (mark == null) return;
            GUI.DrawTexture(new Rect(headerRect) {width = BGEditorUtility.MinRowHeight}, mark.Texture);
        }

        /// <summary>
        /// Runs for every event, not only for repaints, because one call both draws the overlay and
        /// handles the click.
        /// </summary>
        public void ProcessCell(BGField field, BGEntity entity, BGFieldViewContext context)
        {
            if (!PaintEnabled) return;

            // Mouse up ends a drag, so later events stop painting cells they pass over.
            if (checkClear && Event.current.type == EventType.MouseUp) checkClear = false;

            if (Event.current.type == EventType.Repaint)
            {
                var state = repoProtection.Get(field.MetaId, field.Id, entity.Id);
                var r = context.LastRect;
                // A red tint means editing of this cell is disabled, green means it is allowed;
                // the flag icon sits at the right edge of the cell.
                var t = repoProtection.IsEditDisabled(field.MetaId, field.Id, entity.Id) ? redT : greenT;
                GUI.DrawTextureWithTexCoords(r, t, new Rect(0, 0, 1, 1));
                var mark = toMarkf(state);
                if (mark != null) GUI.DrawTexture(new Rect(r) {x = r.xMax  - BGEditorUtility.MinRowHeight, width = BGEditorUtility.MinRowHeight}, mark.Texture);
            }

            // After a mouse down inside a cell, checkClear stays set, so any later event over
            // another cell also applies the mode; this makes click and drag paint many cells.
            if (Event.current.type != EventType.MouseDown && !checkClear) return;
            var rect = context.LastRect;
            if (!rect.Contains(Event.current.mousePosition)) return;
            checkClear = true;

            switch (PaintMode)
            {
                case DataProtectionPaintEnum.Enable:
                    repoProtection.AddEnabled(field.MetaId, field.Id, entity.Id);
                    break;
                case DataProtectionPaintEnum.Disable:
                    repoProtection.AddDisabled(field.MetaId, field.Id, entity.Id);
                    break;
                case DataProtectionPaintEnum.Clear:
                    repoProtection.Remove(field.MetaId, field.Id, entity.Id);
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// A null state means no explicit flag and no icon; true shows the remove icon and false
        /// shows the add icon.
        /// </summary>
        private BGEditorIcon toMarkf(bool? state)
        {
            if (!state.HasValue) return null;
            return state.Value ? BGBinaryResources.BGProtectionRemoveOn : BGBinaryResources.BGProtectionAddOn;
        }

        /// <summary>
        /// Enable and AddEnable share the add icon, Disable and AddDisable share the remove icon,
        /// and an unknown value throws.
        /// </summary>
        private BGEditorIcon toMarkf(BGModdingRepoProtection.FieldSettingEnum state)
        {
            switch (state)
            {
                case BGModdingRepoProtection.FieldSettingEnum.None:
                    return null;
                case BGModdingRepoProtection.FieldSettingEnum.Enable:
                case BGModdingRepoProtection.FieldSettingEnum.AddEnable:
                    return BGBinaryResources.BGProtectionAddOn;
                case BGModdingRepoProtection.FieldSettingEnum.Disable:
                case BGModdingRepoProtection.FieldSettingEnum.AddDisable:
                    return BGBinaryResources.BGProtectionRemoveOn;
                default:
                    throw new ArgumentOutOfRangeException(nameof(state), state, null);
            }
        }

        /// <summary>
        /// Row delete and row edit each keep their own drag flag, so a drag on one marker column
        /// does not paint the other.
        /// </summary>
        public void ProcessRowDelete(BGEntity entity, BGFieldViewContext context)
        {
            processRow(() => repoProtection.AddRowDelete(entity.MetaId, entity.Id),
                () => repoProtection.AddRowDelete(entity.MetaId, entity.Id, true),
                () => repoProtection.RemoveRowDelete(entity.MetaId, entity.Id), context, ref toggleDelete,
                repoProtection.GetRowDelete(entity.MetaId, entity.Id));
        }

        public void ProcessRowEdit(BGEntity entity, BGFieldViewContext context)
        {
            processRow(() => repoProtection.AddRowEdit(entity.MetaId, entity.Id),
                () => repoProtection.AddRowEdit(entity.MetaId, entity.Id, true),
                () => repoProtection.RemoveRowEdit(entity.MetaId, entity.Id), context, ref clearEdit,
                repoProtection.GetRowEdit(entity.MetaId, entity.Id));
        }

        /// <summary>
        /// Draws the row marker in a style chosen by the three-way state, then applies the current
        /// mode on click or drag like ProcessCell.
        /// </summary>
        private void processRow(Func<bool> enable, Func<bool> disable, Func<bool> clear, BGFieldViewContext context,
            ref bool clearFlag,
            bool? state)
        {
            if (clearFlag && Event.current.type == EventType.MouseUp) clearFlag = false;

            if (!state.HasValue)
                GUILayout.Label(BGDBLoc.ProtectionFlags, BGStyle.CellLB, context.Options);
            else
                GUILayout.Label(BGDBLoc.ProtectionFlags, state.Value ? BGStyle.ButtonProtectionRemoveOn : BGStyle.ButtonProtectionAddOn,
                    context.Options);


            if (Event.current.type != EventType.MouseDown && !clearFlag) return;
            if (!context.LastRect.Contains(Event.current.mousePosition)) return;

            clearFlag = true;
            switch (PaintMode)
            {
                case DataProtectionPaintEnum.Enable:
                    // The GUI pass is exited only when the action reports true, so a pass
                    // continues when nothing changed.
                    if (enable()) BGEditorUtility.ExitGui();
                    break;
                case DataProtectionPaintEnum.Disable:
                    if (disable()) BGEditorUtility.ExitGui();
                    break;
                case DataProtectionPaintEnum.Clear:
                    if (clear()) BGEditorUtility.ExitGui();
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Painting needs a protection object, BGDeltaManager.Ok false, and the toolbar toggle on.
        /// </summary>
        public bool PaintEnabled => repoProtection != null && !BGDeltaManager.Ok && on;

        public DataProtectionPaintEnum PaintMode => paint;

        /// <summary>
        /// Without a protection object nothing is blocked, so adding rows is always allowed.
        /// </summary>
        public bool IsAddDisabled(BGId metaId)
        {
            if (RepoProtection == null) return false;
            return RepoProtection.IsAddDisabled(metaId);
        }

        public bool IsDeleteDisabled(BGId metaId, BGId entityId)
        {
            if (RepoProtection == null) return false;
            return RepoProtection.IsDeleteDisabled(metaId, entityId);
        }

        public enum DataProtectionPaintEnum
        {
            Enable,
            Disable,
            Clear
        }
        
        private static Texture2D greenTexture;
        private static Texture2D redTexture;
    }
}
