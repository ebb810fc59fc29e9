/*
 * Debounces editor saves. SaveRequest always marks the state changed, but schedules a save only
 * when autosave is on, none is pending and the editor is not playing, by recording the request
 * time and hooking SaveCallback into the editor update loop; after Delay seconds, ForceSave runs
 * Save and then refresh.
 */
using System;
using UnityEditor;
using UnityEngine;
using Time = UnityEngine.Time;

namespace BansheeGz.BGDatabase.Editor
{
    //saver base
    public abstract class BGSaverA
    {
        //in seconds
        protected float saveRequested = -1;
        private readonly Action refresh;
        private bool changed;

        public abstract bool Autosave { get; }
        protected abstract float Delay { get; }

        protected BGSaverA(Action refresh)
        {
            this.refresh = refresh;
        }

        public bool SaveInProgress => saveRequested > 0;


        public bool Changed
        {
            get => changed;
            set => changed = value;
        }


        protected void SaveCallback()
        {
            // Elapsed seconds since the request: with Delay 2 and a request at 10.0, a tick at
            // 11.5 returns and one at 12.1 saves.
            if (Delay > Time.realtimeSinceStartup - saveRequested) return;

            ForceSave();
        }


        protected void ForceSave()
        {
            Save();
            refresh();
        }


        protected void SaveRequest()
        {
            changed = true;


            //do not save, but mark as being changes
            if (!this.Autosave || SaveInProgress || EditorApplication.isPlaying) return;

            refresh();
            saveRequested = Time.realtimeSinceStartup;
            EditorApplication.update += SaveCallback;
        }

        public virtual void Save()
        {
            MarkSaved();
        }


        protected void MarkSaved()
        {
            // Overrides of Save must reach this through base.Save, or SaveCallback keeps firing on
            // every update.
            EditorApplication.update -= SaveCallback;
            saveRequested = -1;
            changed = false;
        }

        public void Reset()
        {
            changed = false;
        }
    }
}
