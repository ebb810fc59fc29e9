/*
 * Keyboard copy, cut and paste for table cells in an editor window. Started runs on Layout events
 * and decides whether shortcuts are active. Process is then called for each cell, reacts to
 * Ctrl+C, Ctrl+X and Ctrl+V only when the mouse is over that cell, and briefly marks the cell last
 * copied or pasted. PostProcess starts and advances the floating message. The processor from the
 * last copy is kept, so one copy can be pasted many times.
 */
using System;
using JetBrains.Annotations;
using UnityEditor;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
    [PublicAPI]
    public class BGTableShortCutsController
    {
        private readonly BGDataProtectionUI dataProtectionUi;

        private GUIContent pasteButton;

        private enum ShortCutState
        {
            Copy,
            Paste,
            Cut
        }

        private ShortCutState shortCutState = ShortCutState.Copy;
        /// <summary>
        /// sourceField and sourceId pick the single cell that gets the short indicator after a
        /// copy, cut or paste.
        /// </summary>
        private BGField sourceField;
        private BGId sourceId;
        private readonly BGEditorUtility.EditorFloatingEffect floatingEffect;
        private readonly EditorWindow window;

        private bool updateEffectPosition;

        public bool Enabled => enabled;

        private bool enabled;
        /// <summary>
        /// Set only after the processor's Copy returns without throwing, so a failed copy leaves
        /// the previous copy available for pasting.
        /// </summary>
        private BGCopyPasteProcessorI copyPasteProcessor;

        public BGTableShortCutsController(BGDataProtectionUI dataProtectionUi, EditorWindow window)
        {
            this.dataProtectionUi = dataProtectionUi;
            // When no window is given, BGRepoWindow.Instance is used, and that window must have
            // focus for shortcuts to work.
            this.window = window ?? BGRepoWindow.Instance;

            floatingEffect = new BGEditorUtility.EditorFloatingEffect(this.window, "Copied", 0.7f);
            // When the message finishes, the source id is cleared, so the indicator no longer
            // matches any cell.
            floatingEffect.OnFinish += () => { sourceId = BGId.Empty; };
        }

        public void Enable()
        {
            // Clearing keyboard focus lets Started turn shortcuts on at the next Layout event,
            // because it requires keyboardControl to be 0.
            GUIUtility.keyboardControl = 0;
        }


        public void Process(BGFieldViewContext context, BGField field, BGEntity entity)
        {
            //control processing!
            if (!Enabled) return;

            if (Event.current.type == EventType.KeyDown && Event.current.control)
            {
                Rect lastRect = context.LastRect;
                // Every cell receives the key event, but only the one under the mouse acts on it,
                // so one keystroke affects one cell.
                if (!lastRect.Contains(Event.current.mousePosition)) return;
                
                KeyCode keyCode = Event.current.keyCode;
                //ctrl-c / ctrl-x
                BGCopyPasteProcessorI processor;
                switch (keyCode)
                {
                        // Copy and cut share this branch; the local Copy checks keyCode and clears
                        // the source afterwards for a cut.
                        case KeyCode.C:
                        case KeyCode.X:
                            processor = BGCopyPasteProcessorRegistry.GetProcessor(field);
                            if (processor == null)
                            {
                                return;
                            }

                            sourceField = field;
                            sourceId = entity.Id;
                            shortCutState = ShortCutState.Copy;
                            // Copy runs through the wrapper, so an exception from the processor
                            // becomes an error message instead of leaving the GUI code.
                            SetError(Copy);
                            break;

                    case KeyCode.V:
                        // Nothing has been copied through this controller yet.
                        if (copyPasteProcessor == null)
                        {
                            SetError("Nothing to paste.", isError: true);
                            return;
                        }

                        SetError(Paste);
                        break;
                }

                //----------
                void Copy()
                {
                    processor.Copy(field, entity);
                    copyPasteProcessor = processor;
                    string message = "Copied";
                    if (keyCode == KeyCode.X)
                    {
                        // The cut clears the cell only after the value has been copied, so the
                        // snapshot holds the old value.
                        copyPasteProcessor.Clear(field, entity);
                        shortCutState = ShortCutState.Cut;
                        message = "Cut";
                    }

                    SetMessage(message);
                }

                void Paste()
                {
                    // If Paste throws, for example on an incompatible field, the wrapper shows the
                    // error and the state below is left unchanged.
                    copyPasteProcessor.Paste(field, entity);
                    sourceField = field;
                    sourceId = entity.Id;
                    shortCutState = ShortCutState.Paste;
                    SetMessage("Pasted");
                }

                // --- local methods

                void SetMessage(string message)
                {
                    SetError(message, isError: false);
                }
            }

            //draw staff only during repaint!
            if (floatingEffect.Active && !floatingEffect.Error && BGEditorUtility.EventIsRepaint &&
                sourceField != null && sourceField.Id == field.Id && sourceId == entity.Id &&
                floatingEffect.Elapsed < 0.2f)
            {
                // The indicator is drawn only on Repaint, only for the matching field and entity,
                // and only within the first 0.2 seconds of a message that is not an error.
                GUIStyle style = 
                    shortCutState switch
                    {
                        ShortCutState.Copy => BGStyle.CopyIndicator,
                        ShortCutState.Paste => BGStyle.PasteIndicator,
                        ShortCutState.Cut => BGStyle.CutIndicator,
                        _ => throw new ArgumentOutOfRangeException()
                    };
                GUI.Label(context.LastRect, "Copied", style);
            }
        }

        private void SetError(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                // If the exception has no message, a generic text is shown instead.
                SetError(e.Message ?? "Error happened", isError: true);
            }
        }

        private void SetError(string error, bool isError = false)
        {
            // Only the message is stored here; PostProcess later starts the effect at the current
            // mouse position.
            floatingEffect.Message = error;
            floatingEffect.Error = isError;
            updateEffectPosition = true;
        }

        public void Gui()
        {
            BGEditorUtility.Assign(ref pasteButton, static () => new GUIContent("Copy", "Keyboard shortcut enabler"));

            bool wasEnabled = Enabled;
            if (GUILayout.Button(pasteButton, wasEnabled ? BGStyle.CopyEnabled : BGStyle.CopyDisabled, BGEditorUtility.OptionsToolBarButton))
            {
                // The enabled flag is not set here. Enabling works through Enable clearing
                // keyboard focus, and the flag itself is recomputed in Started.
                if (wasEnabled)
                     SetError("Disabled", isError: false);
                else
                    Enable();
            }
        }

        public void PostProcess()
        {
            if (updateEffectPosition)
            {
                // The effect starts after all cells have been processed, at this event's mouse
                // position.
                floatingEffect.Start(Event.current.mousePosition);
                updateEffectPosition = false;
            }

            floatingEffect.Process();
        }

        public void Started()
        {
            // Computed only on Layout events, so the value stays fixed through the events that
            // follow until the next Layout.
            if (BGEditorUtility.EventIsLayout)
                //paste control must work only when: 1) focused 2) no paint data protection 3) copy/paste control is enabled
                enabled = GUIUtility.keyboardControl == 0 && window == EditorWindow.focusedWindow &&
                          !dataProtectionUi.PaintEnabled;
        }
    }
}
