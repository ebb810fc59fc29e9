/*
 * Provides editor placeholders and the data-binding settings pane. The placeholder panes draw an
 * info box. The placeholder addon managers return no view, the plugin hooks do nothing, and the
 * sync entry points throw. The partition and modding managers add small static helpers. The
 * data-binding pane has two tabs. The first lists every binder component type found in loaded
 * scenes, with enabled counts and confirmed bulk actions. The second edits ScriptableObject
 * injection settings and runs BindSO, which copies entity data into each injectable asset and
 * returns a log string that the pane keeps and shows. Type lists are computed lazily: soList in a
 * static cache, binderSo per pane instance.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEditor;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{

    /// <summary>
    /// Base for placeholder panes: Gui only draws an info help box with
    /// BGMsg.FeatureIsNotInLiteVersion, so every subclass below shows that same box and nothing
    /// else.
    /// </summary>
    public class BGPaneStub : BGView
    {
        public override void Gui()
        {
            BGEditorUtility.HelpBox(BGMsg.FeatureIsNotInLiteVersion, UnityEditor.MessageType.Info);
        }
    }


    public class BGSplitPaneSceneExplorer : BGPaneStub {}
    /// <summary>
    /// OnReload is empty, so calling it has no effect on this pane.
    /// </summary>
    public class BGMergeMasterPane : BGPaneStub { public void OnReload() {}}
    public class BGSplitPaneSync : BGPaneStub {}
    public class BGSplitPaneDs : BGPaneStub {}
    public class BGSplitPaneAddon : BGPaneStub {}
    public class BGSplitPanePlugins : BGPaneStub {}
}

namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>
    /// GetView returns null, so none of the managers deriving from this class supplies a view.
    /// </summary>
    public class BGAddonManagerStub : BGAddonManagerA { public override BGView GetView() { return null; } }

    public class BGAddonManagerCodeGen : BGAddonManagerStub { }
    public class BGAddonManagerLazyLoad : BGAddonManagerStub { }
    public class BGAddonManagerLiveUpdate : BGAddonManagerStub { }
    public class BGAddonManagerMT : BGAddonManagerStub { }
    
    
    public class BGAddonManagerPartition : BGAddonManagerStub
    {
        /// <summary>
        /// Each path/bytes pair from Save is queued into the context rather than written here. The
        /// path keeps its name but gets Msg.BytesExt as its extension through Path.ChangeExtension.
        /// </summary>
        public static void SaveRepo(BGAddonPartition addonPartitioning, string basicPath, BGRepoSavingContext context)
        {
            addonPartitioning.Save(basicPath)
                .ForEach((path, bytes) =>
                {
                    string fileName = Path.ChangeExtension(path, Msg.BytesExt);
                    context.Add(new BGRepoSavingContext.SavingResource(fileName, bytes));
                });
        }
    }
    
    public class BGAddonManagerModding : BGAddonManagerStub
    {
        /// <summary>
        /// Yields null when BGDeltaManager.IndicatorOn is false or the default repo has no
        /// BGAddonModding addon; otherwise it yields that addon's RepoProtection.
        /// </summary>
        public static BGModdingRepoProtection RepoProtection
        {
            get
            {
                if (!BGDeltaManager.IndicatorOn) return null;


                BGAddonModding addon = BGRepo.I.Addons.Get<BGAddonModding>();

                return addon?.RepoProtection;
            }
        }
    }
    
    public class BGAddonManagerDiagram : BGAddonManagerStub { }
    public class BGAddonManagerSaveLoad : BGAddonManagerStub { }
    public class BGAddonManagerSettings : BGAddonManagerStub { }
    public class BGAddonManagerMinify : BGAddonManagerStub {}
}

namespace BansheeGz.BGDatabase.Editor
{
    public static class BGPluginsManager
    {
        /// <summary>
        /// Updating is always false, and RemoteUpdate and DecorateTabView do nothing.
        /// </summary>
        public static bool Updating => false;
        public static void RemoteUpdate() {}
        public static void DecorateTabView(BGTabbedView tv) {}
    }

    
    public class BGSync
    {
        /// <summary>
        /// Both methods throw with the FeatureIsNotInLiteVersion message, so a call never completes
        /// and onFinished is never invoked.
        /// </summary>
        public static void RunTask(BGSyncModel activeJob, bool isExport, Action onFinished = null)
        {
            throw new Exception(BGMsg.FeatureIsNotInLiteVersion);
        }
        public static void Open(BGSyncModel model)
        {
            throw new Exception(BGMsg.FeatureIsNotInLiteVersion);
        }
    }
}

namespace BansheeGz.BGDatabase.Editor
{
    public class BGListViewSettings : BGListViewWithView
    {
        public BGListViewSettings(List<ListItemWithView> list) : base(Names.Name, list) {}
    }
    
    public class BGPaneDataBinding: BGVerticalPane, BGSettingsViewI
    {
        /// <summary>
        /// Static, so it is filled on first access and shared by every pane instance; nothing shown
        /// here clears it, so later type changes are not picked up while it is set.
        /// </summary>
        private static List<Type> _soListCache;
        /// <summary>
        /// Per-instance cache of all BGDataBinderGoA subtypes, computed on the first draw of the
        /// binder tab.
        /// </summary>
        private List<Type> _binderSoCache;
        /// <summary>
        /// Last log returned by BindSO; it stays null until Inject is pressed and becomes null
        /// again when BindSO returns early.
        /// </summary>
        private string _soBindLog;

        public int Order => 110;
        public string Name => Names.DataBindingGo;

        private static List<Type> soList => _soListCache ?? (_soListCache = BGToolScanScriptableObjects.InjectableSOList);

        private List<Type> binderSo => _binderSoCache ?? (_binderSoCache = BGUtil.GetAllSubTypes(typeof(BGDataBinderGoA), null));


        public BGPaneDataBinding()
        {
            // The first tab wraps DrawBinderTypes in a tab panel; the second tab draws DrawSoPage.
            UseScrollView = true;
            BGTabbedViewCompact compact = new BGTabbedViewCompact(
                new[]
                {
                    Names.BindSceneObjects,
                    Names.SOInjection
                },
                new BGView[]
                {
                    new DefaultView(() =>
                    {
                        BGEditorUtility.TabPanel(Names.AllRefMethods, DrawBinderTypes);
                    }),

                    new DefaultView(DrawSoPage)
                });
            Add(compact);
        }



        /// <summary>
        /// Draws one row per binder group: the name, then an "enabled of all" count, for example 3
        /// + Names.Of + 5 for five binders with three enabled. Action buttons follow and are
        /// disabled when the group is empty. Every action runs only through
        /// BGEditorUtility.Confirm, with the group size in the prompt.
        /// </summary>
        private void BindBinderType(string name, List<BGDataBinderGoA> binders)
        {
            BGEditorUtility.Horizontal(()=>
            {
                BGEditorUtility.Label(name, 180);
                int enabled = 0, all = 0;
                // A null list leaves both counts at 0, which disables all buttons below.
                if (binders != null)
                {
                    all = binders.Count;
                    foreach (BGDataBinderGoA binder in binders)
                    {
                        if (binder.enabled) enabled++;
                    }
                }

                BGEditorUtility.Label(new GUIContent(enabled + Names.Of + all, Tooltips.YellowAreBindingMethods), 60);
                using (BGUsingEditor.DisableGUI(all == 0))
                {
                    BindBinderValueType(BGDataBinderGoA.SourceMethodEnum.Value, binders);
                    BindBinderValueType(BGDataBinderGoA.SourceMethodEnum.Model, binders);
                    BindBinderValueType(BGDataBinderGoA.SourceMethodEnum.ModelDr, binders);

                    GUILayout.Space(10);                    
                    
                    // Disable and Enable flip each binder's enabled flag; the two bind buttons
                    // call Bind or ReverseBind on every binder in the group.
                    if (BGEditorUtility.Button(Names.Disable, 60)) BGEditorUtility.Confirm(Names.DisableConfirm + all + Names.Q2, ()=> 
                        binders.ForEach(binder => binder.enabled = false));

                    if (BGEditorUtility.Button(Names.Enable, 60)) BGEditorUtility.Confirm(Names.EnableConfirm + all + Names.Q2, ()=> 
                        binders.ForEach(binder => binder.enabled = true));

                    GUILayout.Space(10);                    
                    
                    if (BGEditorUtility.Button(Names.BindValuesDr, 60)) BGEditorUtility.Confirm(Names.BindConfirm + all + Names.Q3, ()=> 
                        binders.ForEach(binder=>binder.Bind()));

                    if (BGEditorUtility.Button(Names.BindModelDr, 100)) BGEditorUtility.Confirm(Names.BindConfirm + all + Names.Q4, ()=> 
                        binders.ForEach(binder => binder.ReverseBind()));
                }
            });
            
        }
        
        /// <summary>
        /// Acts only when its button, labelled with the enum value, is clicked. It then calls
        /// ExitIf with the empty-list condition and, on confirmation, sets SourceMethod to that
        /// value on every item.
        /// </summary>
        private void BindBinderValueType(BGDataBinderGoA.SourceMethodEnum valueType, List<BGDataBinderGoA> items)
        {
            if (!BGEditorUtility.Button(valueType.ToString(), 60)) return;
            BGEditorUtility.ExitIf(items == null || items.Count==0,Names.NoBinders);
            int allCount = items.Count;
            BGEditorUtility.Confirm(Names.ChangeValueTypeToGo + valueType + Names.To + allCount + Names.Items, () =>  items.ForEach(binder => binder.SourceMethod = valueType));
        }

        
        private void DrawSoPage()
        {
            BGEditorUtility.HelpBox(Msg.DataBindingSO, MessageType.Info);
            GUILayout.Label(Names.DesignedForAgents, BGStyle.Attention);

            // Each toggle writes straight into BGSettingsEditor.Model and then calls FireChange.
            bool injectionOn = BGSettingsEditor.Model.InjectScriptableObjects;
            BGEditorUtility.Toggle(Tooltips.AllSo, injectionOn, b =>
                {
                    BGSettingsEditor.Model.InjectScriptableObjects = b;
                    BGSettingsEditor.FireChange();
                });

            bool detailedLog = BGSettingsEditor.Model.SODetailedLog;
            BGEditorUtility.Toggle(Tooltips.DetailedLog, detailedLog, b =>
            {
                BGSettingsEditor.Model.SODetailedLog = b;
                BGSettingsEditor.FireChange();
            });

            

            if (soList.Count == 0)
            {
                BGEditorUtility.HelpBox(Tooltips.AgentNotFound, MessageType.Warning);
            }
            else
            {
                // Builds a single line such as "2" + Q5 + "A.X" + Comma + "B.Y" + Classes for two
                // types, with the comma only between names.
                string text = soList.Count + Names.Q5;
                for (int i = 0; i < soList.Count; i++)
                {
                    Type type = soList[i];
                    if (i != 0) text += Names.Comma;
                    text += type.FullName;
                    
                }
                text += Names.Classes;
                EditorGUILayout.LabelField(Names.Found, text);
            }

            using (BGUsingEditor.DisableGUI(soList.Count == 0))
            {
                if (BGEditorUtility.Button(Names.Inject, 0))
                {
                    // Clears the auto-map registry before BindSO requests configs, then stores the
                    // returned log for display below.
                    BGDBAutoMapRegistry.Instance.Invalidate();
                    _soBindLog = BindSO();
                }
            }
            
            if (string.IsNullOrEmpty(_soBindLog)) EditorGUILayout.LabelField(Names.Log, Tooltips.EmptyLog);
            else
            {
                BGEditorUtility.Label(Names.Log);
                BGEditorUtility.Log(_soBindLog);
            }

        }
        
        
        /// <summary>
        /// Each binder type gets its own row. Its binders are also gathered into one combined list,
        /// which is drawn last as the Names.AllBindersAlt row.
        /// </summary>
        private void DrawBinderTypes()
        {
            List<BGDataBinderGoA> all = new List<BGDataBinderGoA>();
            
            foreach (Type binderType in binderSo)
            {
                List<BGDataBinderGoA> binders = GetBinders(binderType);
                if (binders!=null) all.AddRange(binders);
                BindBinderType(binderType.Name, binders);
            }

            BindBinderType(Names.AllBindersAlt, all);
        }

        
        
        /// <summary>
        /// Always returns a list, possibly empty. The cast assumes type derives from
        /// BGDataBinderGoA, which holds for the types supplied by binderSo.
        /// </summary>
        private List<BGDataBinderGoA> GetBinders(Type type)
        {
            List<BGDataBinderGoA> list = new List<BGDataBinderGoA>();
            UnityEngine.Object[] binders = UnityEngine.Object.FindObjectsOfType(type);
            if (binders != null) list.AddRange(binders.Cast<BGDataBinderGoA>());
            return list;
        }

        
        
        /// <summary>
        /// Returns null after logging RepoIsBroken when the repo is not Ok, and returns null when
        /// no injectable types exist. Otherwise, for each type it visits every asset, reads an
        /// entity id, resolves the entity and binds it through an auto-mapped config. It then
        /// returns the collected log.
        /// </summary>
        public static string BindSO()
        {
            if (!BGRepo.Ok)
            {
                Debug.Log(BGMsg.RepoIsBroken);
                return null;
            }
            List<Type> scriptableObjects = soList;
            if (scriptableObjects.Count == 0) return null;
            
            BGLogger logger = new BGLogger(true);
            bool detailedLog = BGSettingsEditor.Model.SODetailedLog;
            logger.AppendLine(Msg.LiteDataBindingSO + scriptableObjects.Count);
            try
            {
                foreach (Type scriptableObjectType in scriptableObjects)
                {
                    logger.Section(Msg.Type+scriptableObjectType.FullName, () =>
                    {
                        // Shared by all assets of one type and passed by ref, so GetId can store
                        // it on the first asset and receive it again for the rest.
                        FieldInfo fieldInfo = null;
                        // Asset lines go into a separate logger one indent deeper. It is appended
                        // after the per-type count line, so the summary precedes the details.
                        BGLogger loggerTmp = new BGLogger(true){Indent = logger.Indent + 1};
                        int count = BGEditorUtility.ForEachAssetOfType(scriptableObjectType, o =>
                        {
                            BGId id = BGDataBinderDatabaseGo.GetId(o, ref fieldInfo);

                            // An asset with an empty id, or one whose entity is missing, is only
                            // logged with its asset path and is left unchanged.
                            if (id.IsEmpty) loggerTmp.AppendLine(Msg.IdNotSet, AssetDatabase.GetAssetPath(o));
                            else
                            {
                                BGEntity entity = BGRepo.I.GetEntity(id);
                                if (entity == null) loggerTmp.AppendLine(Msg.EntityNotFound, AssetDatabase.GetAssetPath(o), id);
                                else
                                {
                                    BGDBAutoMapConfig config = BGDBAutoMapRegistry.Instance.GetAutoMappedConfig(entity.Meta, scriptableObjectType, true);
                                    config.Bind(entity, o, detailedLog, s=>loggerTmp.AppendLine(s));
                                    // Marks the asset dirty so the editor keeps the values that
                                    // Bind wrote.
                                    EditorUtility.SetDirty(o);
                                }
                            }
                        });
                        logger.AppendLine(Msg.SoBinered, scriptableObjectType.FullName, count);
                        logger.Append(loggerTmp);
                    });
                }

                logger.AppendLine(Msg.SoFinish);
            }
            catch (Exception e)
            {
                // ExitGUIException is rethrown because Unity uses it to abort the current GUI
                // pass. Any other exception becomes a warning, and the log gathered so far is
                // still returned.
                if (e is ExitGUIException) throw;
                logger.AppendWarning(Msg.SoException, e.Message);
                Debug.LogException(e);
            }
            return logger.Log;
        }        
    }
}
