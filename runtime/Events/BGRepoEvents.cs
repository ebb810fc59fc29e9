/*
 * Guards every event with two nesting counters. batchLevel counts open Batch calls, and
 * disabledLevel counts open WithEventsDisabled calls. Each Fire method asks Collect first. Collect
 * drops the event when events are off or disabled, defers it by setting the batch flags while a
 * batch is open, and otherwise lets it fire immediately. Events deferred inside a batch come out
 * only as one combined event at the end.
 */
using System;

namespace BansheeGz.BGDatabase
{
    /// <summary>
    /// Repository-wide events. They fire only while On is set; inside Batch they are collected and
    /// reported once (OnBatchUpdate, then OnAnyChange) when the outermost batch ends.
    /// </summary>
    public class BGRepoEvents
    {
        /// <summary>
        /// One shared instance, passed to every OnAnyChange handler.
        /// </summary>
        private static readonly BGEventArgsAnyChange AnyChangeArgs = new BGEventArgsAnyChange();

        private int batchLevel;
        private int disabledLevel;
        private bool batchChanged;
        private bool batchStructureChanged;

        public bool On { get; set; }

        public event EventHandler<BGEventArgsAnyChange> OnAnyChange;

        public event EventHandler<BGEventArgsBatch> OnBatchUpdate;

        public event EventHandler<BGEventArgsMeta> OnRepoStructureChange;

        public void Batch(Action action)
        {
            batchLevel++;
            try
            {
                action();
            }
            finally
            {
                batchLevel--;
                // Only the outermost batch reports. For example, with Batch inside Batch and a
                // structure change inside, nothing fires when the inner batch ends. When the outer
                // one ends, OnBatchUpdate fires with true and then OnAnyChange, while
                // OnRepoStructureChange itself does not fire.
                if (batchLevel == 0 && batchChanged)
                {
                    var structure = batchStructureChanged;
                    // The flags are cleared before handlers run, so a handler that starts a new
                    // batch begins clean.
                    batchChanged = false;
                    batchStructureChanged = false;
                    // If events were switched off or disabled by the time the batch ends, the
                    // collected changes are discarded.
                    if (On && disabledLevel == 0)
                    {
                        OnBatchUpdate?.Invoke(this, new BGEventArgsBatch(structure));
                        OnAnyChange?.Invoke(this, AnyChangeArgs);
                    }
                }
            }
        }

        public void WithEventsDisabled(Action action)
        {
            // The finally block restores the count even when the action throws, so events never
            // stay disabled.
            disabledLevel++;
            try
            {
                action();
            }
            finally
            {
                disabledLevel--;
            }
        }

        public void FireAnyChange()
        {
            if (!Collect(false)) return;
            OnAnyChange?.Invoke(this, AnyChangeArgs);
        }

        internal void FireStructureChange(BGMetaEntity meta)
        {
            if (!Collect(true)) return;
            OnRepoStructureChange?.Invoke(this, new BGEventArgsMeta(meta));
            OnAnyChange?.Invoke(this, AnyChangeArgs);
        }

        /// <summary>Runs the single event (if it fires right now) followed by OnAnyChange</summary>
        internal void FireDataChange(Action fire)
        {
            if (!Collect(false)) return;
            fire?.Invoke();
            OnAnyChange?.Invoke(this, AnyChangeArgs);
        }

        private bool Collect(bool structure)
        {
            // Returns true only when the caller should fire now. Inside a batch it only records
            // the change and returns false.
            if (!On || disabledLevel > 0) return false;
            if (batchLevel == 0) return true;
            batchChanged = true;
            batchStructureChanged |= structure;
            return false;
        }
    }
}
