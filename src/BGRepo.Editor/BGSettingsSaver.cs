/*
 * Ties the saver to settings edits: Attach routes BGSettingsEditor.OnChange to SaveRequest, Detach
 * unsubscribes and flushes a pending save at once, and Save clears pending state before writing
 * settings.
 */
using System;

namespace BansheeGz.BGDatabase.Editor
{
    public class BGSettingsSaver : BGSaverA
    {
        public BGSettingsSaver(Action refresh) : base(refresh)
        {
        }

        protected override float Delay => BGEditorPrefs.SettingsAutosaveDelay;
        public override bool Autosave => BGEditorPrefs.SettingsAutosave;

        public void Attach()
        {
            BGSettingsEditor.OnChange += SaveRequest;
        }

        public void Detach()
        {
            BGSettingsEditor.OnChange -= SaveRequest;

            // Without this flush, a save still waiting for its delay would be lost once the
            // callback is unhooked.
            if (SaveInProgress) ForceSave();
        }


        public override void Save()
        {
            base.Save();
            BGSettingsEditor.Save();
        }
    }
}
