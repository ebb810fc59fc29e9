/*
 * Runs editor-side validation over the whole database and the open scene. It stores the errors in
 * per-meta, per-entity and per-field logs, plus a schema log and a global log, and draws error
 * icons from them. ControlsGui draws the toggle button and reruns Validate while a pending flag is
 * set. Turning validation on subscribes OnChange to repository change events, which sets that flag
 * again so the next GUI pass revalidates. Validate clears every log and refills it, and
 * ShowTabsErrors and the Show methods then read those logs during repaint to draw tab decorations
 * and icons. All state is static, so every caller in the editor shares the same results.
 */
using System;
using System.Collections.Generic;
using BansheeGz.BGDatabase;
using UnityEditor;
using UnityEngine;
using Object = UnityEngine.Object;

namespace BansheeGz.BGDatabase.Editor
{
    public static class BGValidation
    {
        /// <summary>
        /// Upper bound on entity count: above it, validation cannot be switched on from the button,
        /// and an active validation switches itself off.
        /// </summary>
        private const int MaxEntitiesToValidate = 20000;
        /// <summary>
        /// Logs keyed by meta id, entity id and field id; they are emptied and rebuilt on each
        /// Validate run.
        /// </summary>
        private static readonly BGIdDictionary<BGValidationLog> MetaLogs = new BGIdDictionary<BGValidationLog>();
        private static readonly BGIdDictionary<BGValidationLog> EntityLogs = new BGIdDictionary<BGValidationLog>();
        private static readonly BGIdDictionary<BGValidationLog> FieldLogs = new BGIdDictionary<BGValidationLog>();
        /// <summary>
        /// SchemaErrors collects every meta, field and key error; GlobalErrors collects scene
        /// problems from entity game objects and data binders.
        /// </summary>
        private static readonly BGValidationLog SchemaErrors = new BGValidationLog();
        private static readonly BGValidationLog GlobalErrors = new BGValidationLog();
        /// <summary>
        /// _onOrOff is whether validation is enabled, exposed as On; _on is a pending flag meaning
        /// the next ControlsGui call should run Validate, set at start and by repository change
        /// events.
        /// </summary>
        private static bool _onOrOff;
        private static bool _on = true;
        private static GUIContent _guiContent;
        /// <summary>
        /// Cap passed to log.ToString when building an error tooltip.
        /// </summary>
        private const int MaxMessages = 10;
        /// <summary>
        /// Cached tab decoration contents passed by ref to DecorateTab for tab 0, tab 3 and tab 7
        /// respectively.
        /// </summary>
        private static GUIContent _settingsLog;
        private static GUIContent _schemaLog;
        private static GUIContent _globalErrors;

        public static bool On
        {
            get { return _onOrOff; }
        }
        
        /// <summary>
        /// Draws the validation toggle, and on repaint overlays the on or off texture fitted into
        /// the button's rect. A click while off with more than MaxEntitiesToValidate entities calls
        /// BGEditorUtility.Exit with a too-many-entities message. Otherwise the state flips, the
        /// cached label is rebuilt, the change listener follows the new state, tab decorations are
        /// cleared when turning off, and ExitGui ends the current GUI pass.
        /// </summary>
        public static void ControlsGui(BGTabbedView tabbedView)
        {
            if (_on) Validate();

            GuiContent();
            var clicked = GUILayout.Button(_guiContent, BGStyle.Button, GUILayout.Width(20));
            if (BGEditorUtility.EventIsRepaint)
            {
                var rect = GUILayoutUtility.GetLastRect();
                var texture = _onOrOff ? BGBinaryResources.BGValOn.Texture : BGBinaryResources.BGValOff.Texture;
                GUI.DrawTexture(BGEditorUtility.Fit(rect, new Vector2(texture.width, texture.height)), texture);
            }

            if (!clicked) return;

            if (!_onOrOff && BGRepo.I.CountEntities > MaxEntitiesToValidate)
                BGEditorUtility.Exit(BGL.TooManyEntitiesToValidate());

            _on = true;
            _onOrOff = !_onOrOff;
            GuiContent(true);
            // Must follow the flip: it reads the new _onOrOff to decide between subscribing and
            // unsubscribing, which keeps one subscription per enabled period.
            ListenChanges();
            if (!_onOrOff) tabbedView.ClearDecorations();
            BGEditorUtility.ExitGui();
        }

        private static void ListenChanges()
        {
            if (_onOrOff) BGRepo.I.Events.OnAnyChange += OnChange;
            else BGRepo.I.Events.OnAnyChange -= OnChange;
        }

        /// <summary>
        /// A repository change only marks validation as pending; the work is done on the next
        /// ControlsGui call.
        /// </summary>
        private static void OnChange(object sender, BGEventArgsAnyChange e)
        {
            _on = true;
        }

        
        /// <summary>
        /// Builds the button content once and reuses it; reset forces a rebuild, which happens
        /// after each toggle.
        /// </summary>
        private static void GuiContent(bool reset = false)
        {
            if (reset) _guiContent = null;
            BGEditorUtility.Assign(ref _guiContent, () => new GUIContent(BGL.ValidationText(), BGL.ValidationTooltip()));
        }


        /// <summary>
        /// Tab 7 shows an error when the repository or settings are not loaded, and otherwise its
        /// decoration is cleared; tab 0 then reflects SchemaErrors and tab 3 reflects GlobalErrors.
        /// </summary>
        public static void ShowTabsErrors(BGTabbedView tabbedView)
        {
            if(!On) return;
            if (!BGRepo.Ok || !BGSettingsEditor.Ok)
            {
                CallErrors(tabbedView);
                return;
            }

            tabbedView.DecorateTab(false, 7, ref _globalErrors);

           MetaLogErrors(tabbedView);
           ErroLogErrors(tabbedView);
        }

        private static void CallErrors(BGTabbedView tabbedView)
        {
            new BGValidationLog().Add(BGL.DatabaseNotLoaded());
            tabbedView.DecorateTab(true, 7, ref _globalErrors, BGBinaryResources.BGNotValid.Texture);
        }
       
        private static void MetaLogErrors(BGTabbedView tabbedView)
        {
            tabbedView.DecorateTab(SchemaErrors.HasError, 0, ref _settingsLog, BGBinaryResources.BGNotValid.Texture);
        }
        
        private static void ErroLogErrors(BGTabbedView tabbedView)
        {
            tabbedView.DecorateTab(GlobalErrors.HasError, 3, ref _schemaLog, BGBinaryResources.BGNotValid.Texture);
        }

        /// <summary>
        /// Clears the pending flag first, so one run follows each batch of changes, then returns if
        /// validation is disabled. Exceeding MaxEntitiesToValidate switches validation off before
        /// any log is cleared.
        /// </summary>
        public static void Validate()
        {
            _on = false;
            if(!On) return;
            if (BGRepo.I.CountEntities > MaxEntitiesToValidate)
            {
                _onOrOff = false;
                return;
            }

            Clear();
            // For each meta, the entity validator is started, each field gets a validator and a
            // fresh log registered in FieldLogs, and each key gets a validator. Then every entity
            // is checked, and the key validators finish before the entity validator does.
            BGRepo.I.ForEachMeta(meta =>
            {
                var entityLog = Log(meta.Id, MetaLogs);
                var entityValidator = BGMetaEntityValidator.GetValidator(meta);
                entityValidator.Start(SchemaErrors, entityLog);
                var fieldValidators = new BGFieldValidator[meta.CountFields];
                var fieldLogs = new BGValidationLog[meta.CountFields];
                for (var i = 0; i < fieldValidators.Length; i++)
                {
                    var field = meta.GetField(i);
                    fieldValidators[i] = BGFieldValidator.GetValidator(field);
                    fieldLogs[i] = new BGValidationLog();
                    FieldLogs[field.Id] = fieldLogs[i];
                }

                var keyValidators = new BGKeyValidator[meta.CountKeys];
                for (var i = 0; i < keyValidators.Length; i++)
                {
                    var key = meta.GetKey(i);
                    keyValidators[i] = new BGKeyValidator(key);
                }

                meta.ForEachEntity(entity =>
                {
                    //entity
                    entityValidator.Validate(entity, SchemaErrors, entityLog);
                    // The entity's log in EntityLogs is created lazily, only when a validator
                    // invokes the log factory, and is then shared by later field and key
                    // validators for the same entity. An entity that never triggers it has no
                    // entry, so IsEntityValid treats it as valid.
                    BGValidationLog totalFieldErrors = null;

                    //fields
                    for (var t = 0; t < fieldValidators.Length; t++)
                    {
                        // Field errors go to four logs at once: the schema log, the meta's log,
                        // that field's log and the entity's log.
                        fieldValidators[t].Validate(entity, () => new[] {SchemaErrors, entityLog, fieldLogs[t],
                            totalFieldErrors = totalFieldErrors ?? Log(entity.Id, EntityLogs)});
                    }

                    //keys
                    for (var i = 0; i < keyValidators.Length; i++)
                    {
                        // Key errors per entity are recorded only in the entity's log; Finish
                        // later receives the schema and meta logs.
                        keyValidators[i].Validate(entity, () => new[] {totalFieldErrors = totalFieldErrors ??
                                                                                   Log(entity.Id, EntityLogs)});
                    }
                });

                foreach (var keyValidator in keyValidators) keyValidator.Finish(SchemaErrors, entityLog);
                entityValidator.Finish(SchemaErrors, entityLog);
            });

            // Each BGEntityGo in the scene whose Entity is null adds a global error carrying its
            // game object name.
            var entities = Object.FindObjectsOfType<BGEntityGo>();
            if (entities != null)
            {
                foreach (var entityGo in entities)
                {
                    if (entityGo.Entity == null)
                    {
                        GlobalErrors.Add(BGL.EntityGoWithoutEntity(), entityGo.gameObject.name);
                    }
                }
            }

            // Each data binder reporting a non-null Error adds that error to the global log.
            var binders = Object.FindObjectsOfType<BGDataBinderGoA>();
            if (binders != null)
            {
                foreach (var dataBinder in binders)
                {
                    var error = dataBinder.Error;

                    if (error != null) GlobalErrors.Add(BGL.DataBinderError(), error);
                }
            }
        }

        private static void Clear()
        {
            MetaLogs.Clear();
            EntityLogs.Clear();
            FieldLogs.Clear();
            SchemaErrors.Clear();
            GlobalErrors.Clear();
        }

        /// <summary>
        /// An entity absent from EntityLogs produced no error in the last run, so it counts as
        /// valid.
        /// </summary>
        public static bool IsEntityValid(BGEntity entity)
        {
            if (!EntityLogs.TryGetValue(entity.Id, out var log)) return true;
            return !log.HasError;
        }
        
        /// <summary>
        /// Get-or-create: returns the log stored for id, adding a new empty one when none exists.
        /// </summary>
        private static BGValidationLog Log(BGId id, BGIdDictionary<BGValidationLog> logs)
        {
            var result = BGUtil.Get(logs, id);
            if (result == null) logs.Add(id, result = new BGValidationLog());
            return result;
        }

        public static BGValidationLog GetFieldLog(BGId fieldId)
        {
            return BGUtil.Get(FieldLogs, fieldId);
        }
        
        public static void ShowMetaValid(BGId metaId)
        {
            Show(metaId, MetaLogs);
        }
        
        public static void ShowFieldValid(BGId fieldId, bool atRectStart = false)
        {
            Show(fieldId, FieldLogs, atRectStart);
        }
        
        public static void ShowEntityValid(BGId entityId)
        {
            Show(entityId, EntityLogs);
        }

        /// <summary>
        /// Draws only during repaint and while validation is enabled, and only for an object whose
        /// log holds an error.
        /// </summary>
        private static void Show(BGId objectId, Dictionary<BGId, BGValidationLog> logs, bool atRectStart = false)
        {
            if(!On || !BGEditorUtility.EventIsRepaint) return;
            var log = BGUtil.Get(logs, objectId);
            if (log == null || !log.HasError) return;

            Show(GetErrorRectFromLastRect(atRectStart), log);
        }

        /// <summary>
        /// Returns a square of MinRowHeight at the right end of the last layout rect, or at its
        /// left start. With lastRect x 10, width 200 and MinRowHeight 18, x becomes 192;
        /// atRectStart gives x 10.
        /// </summary>
        public static Rect GetErrorRectFromLastRect(bool atRectStart = false)
        {
            var lastRect = GUILayoutUtility.GetLastRect();
            var rect = new Rect(lastRect)
            {
                x = lastRect.xMax - BGEditorUtility.MinRowHeight,
                width = BGEditorUtility.MinRowHeight,
                height = BGEditorUtility.MinRowHeight
            };
            if (atRectStart) rect.x = lastRect.x;
            return rect;
        }
       
        /// <summary>
        /// Draws the invalid icon as a label whose tooltip is the log text built with MaxMessages.
        /// </summary>
        public static void Show(Rect rect, BGValidationLog log)
        {
            var message = log.ToString(MaxMessages);
            GUI.Label(rect,new GUIContent(
                BGL.ValidationText(),
                BGBinaryResources.BGNotValid.Texture,message));
        }

    }
}
