using System;
using System.Collections.Generic;
using System.Linq;
using BansheeGz.BGDatabase;
using JetBrains.Annotations;
using UnityEditor;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
    #region Field addon

#pragma warning disable 1591
    /// <summary>
    /// Base for per-field-type editors. One shared instance per field type is kept in a static
    /// registry.
    /// </summary>
    public abstract class BGFieldManagerA : BGEntityColumnRenderer
    #pragma warning restore 1591
    {
        //field type -> editor
        private static readonly Dictionary<Type, BGFieldManagerA> fieldManagers = new Dictionary<Type, BGFieldManagerA>();

        // Magic
        private static Dictionary<Type, BGFieldManagerA> FieldManagers
        {
            get
            {
                // Loaded lazily on first access. An empty dictionary triggers a reload, so if
                // loading finds no managers, it is attempted again on every access.
                if (fieldManagers.Count == 0) BGEditorUtility.LoadManagers<BGFieldManagerA, BGField.FieldDescriptor>(BGField.FieldTypes, fieldManagers);
                return fieldManagers;
            }
        }

        // implementation
        /// <summary>
        /// Shows field editor gui. Any custom editing (like popup window) is allowed.
        /// </summary>
        /// <param name="context">Entity view column context - all possible edit params</param>
        /// <param name="field">field to edit</param>
        /// <param name="entity">entity</param>
        /// <param name="fieldContext">field view params(for single-line fields you only need rect.width and height)</param>
        public abstract void Edit(BGEntityViewContext context, BGField field, BGEntity entity, BGFieldViewContext fieldContext);

        /// <summary>
        /// Override this one and return true if you need focus input (like for example Edit for float/string/int)
        /// </summary>
        public virtual bool CanReceiveKeyboardFocus => true;

        /// <summary>
        /// Returns manager for a given field type
        /// </summary>
        /// <param name="fieldType">field type</param>
        /// <param name="createNew">if true - create a new manager instanse (for stateful managers)</param>
        public static BGFieldManagerA GetManager(Type fieldType, bool createNew = false)
        {
            var manager = BGUtil.Get(FieldManagers, fieldType);
            // A null manager skips cloning and is returned as is.
            if (createNew && manager != null)
            {
                try
                {
                    // A fresh instance of the same concrete type, so a stateful editor does not
                    // share state with the registered one. Activator.CreateInstance needs a public
                    // parameterless constructor. On failure the error is logged and null is
                    // returned instead of throwing.
                    manager = (BGFieldManagerA)Activator.CreateInstance(manager.GetType());
                }
                catch (Exception e)
                {
                    Debug.Log(BGDBLeft.T._2("\u0000\u0002\u0001\u0000\u0000\u0003\u0004\u0000\u0005\u0002", manager.GetType()));
                    Debug.LogException(e);
                    return null;
                }

            }

            return manager;
        }

        /// <summary>
        /// Returns action that renders gui to modify addribute settins. Returns null if not available
        /// </summary>
        public virtual Action<BGField> GetEditSettings()
        {
            return null;
        }

        #region String representation of the field settings (for example some attributes)

        /// <summary>
        /// Returns field settings string representation. Intended for the list of "standard" attributes that are usually interpreted by the library as themselfs.
        /// ConfigToStringis used for the rest of the attributes - that are project-specific
        /// </summary>
        public virtual string SettingsToString(BGField field)
        {
            // The default delegates the whole text to the field's own ConfigToString.
            return field.ConfigToString();
        }

        #endregion


        #region field create menu

        /// <summary>Returns an advanced add field dialog. If not - DefaultAddHandler will be used </summary>
        public virtual AddHandler GetAddHandler()
        {
            // Returning null makes callers use the default add handler.
            return null;
        }
        /// <summary>
        /// Provides UI and the logic to create a new field
        /// </summary>
        [PublicAPI]
        public abstract class AddHandler
        {
            /// <summary>
            /// Allows for choosing a number of settings (if any) BEFORE you can type a name
            /// </summary>
            public abstract void OnGui(BGMetaEntity meta, Type fieldType);
            /// <summary>
            /// Provide your own logic to add field - for example with custom "initializer"
            /// </summary>
            public abstract void AddField(BGMetaEntity meta, string name, Type fieldType);
            /// <summary> if this handler has UI </summary>
            public virtual bool HasGUI => true;
        }
        #endregion

        #region Edit in a popup window

        //add field - popup window
        [PublicAPI]
        public interface PopupEditorI
        {
            /// <summary>Event fires when popup window opens</summary>
            event Action<object, BGField, BGEntity> OnOpen;
            /// <summary>Open a popup for a field and a selected entity</summary>
            void Open(BGField field, BGEntity entity);
        }
        #endregion
        
        /// <summary>
        /// Useful for setting custom attributes that require entity list (range, references etc)
        /// </summary>
        [PublicAPI]
        public interface FieldPostProcessor
        {
            /// <summary>
            /// After add field logic: for example fixes the ranges on all entities (because they might've all been messed up after changing field type or range settings)
            /// </summary>
            void PostProcess();
        }

    }
    #endregion


    #region FieldViewContext

    /// <summary>
    /// Field view context: width, height, and so on.
    /// </summary>
    [PublicAPI]
    public class BGFieldViewContext
    {
        /// <summary>Rect width</summary>
        public float Width
        {
            get => _width;
            private set => _width = value;
        }

        /// <summary>Rect height</summary>
        public float Height
        {
            get => _height;
            private set => _height = value;
        }

        /// <summary>Column index(starting from zero) (defaults to 0)</summary>
        public int ColumnIndex
        {
            get => _columnIndex;
            set => _columnIndex = value;
        }

        /// <summary>Columns count(defaults to 0) </summary>
        public int ColumnsCount
        {
            // Last compares ColumnIndex with ColumnsCount - 1. With the defaults of 0 and 0 it
            // gives 0 == -1, which is false, so Last is true only once a column count is set.
            get => _columnsCount;
            set => _columnsCount = value;
        }

        /// <summary>
        /// Is it the last column? 
        /// </summary>
        public bool Last => ColumnIndex == ColumnsCount - 1;


        /// <summary>
        /// Options - to a GUILayout. Calculated using Width and Height.
        /// </summary>
        public GUILayoutOption[] Options;

        /// <summary>
        /// Last drawn rect with given Width and Height as paremeters. Same as GetLastRect + modification of x and width
        /// </summary>
        public Rect LastRect
        {
            get
            {
                var last = GUILayoutUtility.GetLastRect();
                // The rect is right-aligned inside the last layout rect. For example, xMax 300 and
                // Width 120 give x 180 and width 120. Height is replaced by the context Height.
                return new Rect(last.xMax - Width, last.y, Width, Height);
            }
        }

        // Constructor
        /// <summary>constructor </summary>
        public BGFieldViewContext(float width, float height, int columnIndex = 0, int columnsCount = 0)
        {
            // Set also rebuilds Options, so Options always matches the width and height given
            // here.
            Set(width, height);
            ColumnIndex = columnIndex;
            ColumnsCount = columnsCount;
        }

        // Implementation
        /// <summary>
        /// Sets Width and Height.
        ///  Automatically calculates Options
        /// </summary>
        public void Set(float width, float height)
        {
            Width = width;
            Height = height;
            Options = BGEditorUtility.GetOptions(Width, Height);
        }

        /// <summary>
        /// Performs an action and restores Width, Height, Options after it finishes
        /// </summary>
        public void WithWidthHeight(float width, float height, Action action)
        {
            var oldWidth = Width;
            var oldHeight = Height;
            var oldOptions = Options;

            Set(width, height);
            action();

            //first restore width and height, then options
            Width = oldWidth;
            Height = oldHeight;
            Options = oldOptions;
        }

        //implementation area
        private float _width;
        private float _height;
        private int _columnIndex;
        private int _columnsCount;

    }
    #endregion


    #region Entity editor

    #pragma warning disable 1591
    /// <summary>
    /// Base for per-meta-type editors. It is kept in a static registry keyed by meta type, like the
    /// field managers.
    /// </summary>
    public abstract class BGMetaManagerA
    #pragma warning restore 1591
    {
        //field type -> editor
        private static readonly Dictionary<Type, BGMetaManagerA> entityManagers = new Dictionary<Type, BGMetaManagerA>();
        private static readonly List<Type> topLevelMetas = new List<Type>();

        // Magic
        /// <summary>
        /// Exception signalling that meta structure has changed
        /// </summary>
        [PublicAPI]
        public class MetaStructureChanged : Exception
        {
            /// <summary>
            /// Selected meta
            /// </summary>
            [PublicAPI]
            public BGMetaEntity SelectedMeta;
        }

        private static Dictionary<Type, BGMetaManagerA> EntityManagers
        {
            get
            {
                // Loaded lazily. An empty result is retried on every access.
                if (entityManagers.Count == 0) BGEditorUtility.LoadManagers<BGMetaManagerA, BGMetaEntity.MetaDescriptor>(BGMetaEntity.MetaTypes, entityManagers);

                return entityManagers;
            }
        }

        /// <summary>Returns meta view pane for a given meta</summary>
        public abstract BGPaneMeta GetMetaView(BGMetaEntity meta);

        /// <summary>Returns entity view for a given meta</summary>
        public abstract BGView GetEntityView(BGMetaEntity meta, BGEntityViewContext entityViewContext);


        /// <summary>
        /// Returns all top-level schemas and metas.
        /// </summary>
        [PublicAPI]
        public static List<Type> TopLevelMetas
        {
            get
            {
                if (topLevelMetas.Count == 0)
                {
                    // Filled on the first call from the types whose descriptor has SkipInList off.
                    // Callers get the cached list itself, not a copy.
                    topLevelMetas.AddRange(BGMetaEntity.MetaTypes.FindAll(type => !BGUtil.GetAttribute<BGMetaEntity.MetaDescriptor>(type, true).SkipInList));
                }

                return topLevelMetas;
            }
        }

        /// <summary>
        /// Returns if meta is top-level (not nested)
        /// </summary>
        [PublicAPI]
        public static bool IsTopLevel(BGMetaEntity meta)
        {
            // Top-level here means only "not nested". This differs from the SkipInList criterion
            // used by TopLevelMetas.
            return !(meta is BGMetaNestedContract);
        }


        /// <summary>
        /// Returns editor for a given meta type
        /// </summary>
        /// <param name="metaType">Meta type</param>
        [PublicAPI]
        public static BGMetaManagerA GetManager(Type metaType)
        {
            return BGUtil.Get(EntityManagers, metaType);
        }

        /// <summary>
        /// Invokes a function for each meta manager
        /// </summary>
        /// <param name="action"></param>
        [PublicAPI]
        public static void ForEachManager(Action<BGMetaManagerA> action)
        {
            foreach (KeyValuePair<Type, BGMetaManagerA> pair in EntityManagers)
            {
                action(pair.Value);
            }
        }


        // Implementation

        /// <summary>Returns a type name. Most likely - "Schema" or "Model"</summary>
        [PublicAPI]
        public virtual string MetaTypeName => BGDBLeft.T._2("");

        /// <summary>Returns an explanation for why a given manager's metas can't be deleted. null/string.Empty - can be deleted.</summary>
        [PublicAPI]
        public virtual string CanBeDeleted { get; }

        /// <summary>Returns an advanced add meta dialog. If not - Add must not be supported</summary>
        [PublicAPI]
        public virtual AddHandler GetAddHandler()
        {
            return null;
        }

        /// <summary>
        /// Pops up entity choser and gives you "action"
        /// </summary>
        /// <param name="meta">meta</param>
        /// <param name="action">action Action</param>
        [PublicAPI]
        public virtual void ChoseObject(BGMetaEntity meta, Action<BGEntity> action)
        {
            // A new chooser is built for each popup, so its filter and paging start from the saved
            // state or the defaults.
            var choser = GetEntityChoser(meta);

            void EntityChoserGui(BGPopup wnd)
            {
                choser.Gui();
            }

            void EntityChoserInit(BGPopup wnd)
            {
                choser.OnSelect = entity =>
                {
                    // Closes the popup before running the action. ExitGUI then stops the remaining
                    // pass, which would otherwise keep drawing into the closed window.
                    wnd.Close();
                    action(entity);
                    //little hack to prevent Unity from spitting out exceptions below 
                    GUIUtility.ExitGUI();

                };
            }

            // The popup size comes from editor settings.
            BGPopup.Popup("Select Object", BGSettingsEditor.Model.SRWidthProp, BGSettingsEditor.Model.SRHeightProp, EntityChoserGui, EntityChoserInit);
        }

        /// <summary>Returns an entity chooser (list with search, enum, etc)</summary>
        [PublicAPI]
        public virtual EntityChoser GetEntityChoser(BGMetaEntity meta)
        {
            return new BGEntityChoser(meta);
        }


        /// <summary>Post-processes the meta tree</summary>
        [PublicAPI]
        public virtual void PostProcess(BGTreeViewMeta tree)
        {
        }


        /// <summary>
        /// Shows a popup to select a meta and then an entity
        /// </summary>
        [PublicAPI]
        public static void SelectEntity(Action<BGEntity> setter, Predicate<BGMetaEntity> metaFilter = null, BGMetaEntity currentMeta = null, BGEntity currentEntity = null)
        {
            // These locals are captured by Factory, which runs on every GUI pass of the popup. The
            // tree and the chooser therefore survive between passes instead of being rebuilt.
            BGTreeViewMeta tree = null;
            BGMetaEntity lastMeta = null;
            BGMetaManagerA.EntityChoser entityChoser = null;

            //last - store it to prevent unnecessary re-initialization
            void Factory(BGPopup wnd)
            {
                //popup to be closed when selecting entity.
                void Choser(BGEntity entity)
                {
                    setter(entity);
                    wnd.Close();
                }

                void MetaSelector(BGMetaObject o)
                {
                    // Switching to the entity view changes the layout. The current pass is ended
                    // so the new layout starts on the next pass.
                    currentMeta = (BGMetaEntity)o;
                    GUIUtility.ExitGUI();
                }

                if (tree == null)
                {
                    tree = new BGTreeViewMeta(new BGTreeViewMeta.TreeConfig {metaFilter = metaFilter})
                    {
                        OnSelect = MetaSelector,
                        UseScrollView = true
                    };
                }

                // With no meta chosen, the popup shows the meta tree and a button that reports
                // null to the setter.
                if (currentMeta == null)
                {
                    BGEditorUtility.Horizontal(() =>
                    {
                        GUILayout.FlexibleSpace();

                        if (GUILayout.Button(BGDBLeft.T._2(""), BGStyle.Button))
                        {
                            setter(null);
                            wnd.Close();
                        }
                    });
                    tree.Gui();
                }
                else
                {
                    // The chooser is rebuilt only when the chosen meta changes. The static Equals
                    // also handles a null lastMeta.
                    if (entityChoser == null || !Equals(lastMeta, currentMeta))
                    {
                        lastMeta = currentMeta;
                        entityChoser = GetManager(currentMeta.GetType()).GetEntityChoser(currentMeta);
                        // The selection is applied before OnSelect is wired, so setting it cannot
                        // fire the callback.
                        entityChoser.Selected = currentEntity;

                        entityChoser.OnSelect = Choser;
                    }

                    if (GUILayout.Button(BGDBLeft.T._2(""), BGStyle.Button))
                    {
                        // Returns to the meta tree. The chooser is kept and reused if the same
                        // meta is picked again.
                        currentMeta = null;
                        tree.Selected = null;
                    }
                    entityChoser.Gui();
                }
            }
            // The window position is saved and restored under a key built from the method name.
            BGEditorUtility.ShowWindowWithPosition(BGPopup.GetPopup(BGDBLeft.T._2(""), Factory, null, window => BGEditorUtility.SaveWindowPosition(window, BGDBLeft.T._2("", nameof(SelectEntity)))), BGDBLeft.T._2("", nameof(SelectEntity)), BGSettingsEditor.Model.SRWidthProp, BGSettingsEditor.Model.SRHeightProp);
        }

        /// <summary>
        /// Provides UI and the logic to create a new meta
        /// </summary>
        [PublicAPI]
        public abstract class AddHandler
        {
            /// <summary>
            /// Renders settings, required before a new meta can be added
            /// </summary>
            public abstract void OnGui();

            /// <summary>
            /// Override this one to provide your own logic to add meta
            /// </summary>
            /// <returns>Created meta or null</returns>
            public abstract BGMetaEntity AddMeta(string name);
        }


        #region Entity Choser

        /// <summary>
        /// Presents a way to select an entity
        /// </summary>
        [PublicAPI]
        public abstract class EntityChoser
        {
            /// <summary>action to invoke when user selects entity </summary>
            public abstract Action<BGEntity> OnSelect { set; }

            /// <summary>Currently selected entity </summary>
            public abstract BGEntity Selected { set; }

            /// <summary>Items to show </summary>
            public abstract Predicate<BGEntity> Filter { set; }

            /// <summary>Choser gui</summary>
            public abstract void Gui();

            /// <summary>
            /// If true - no __Clear is displayed
            /// </summary>
            public bool ClearValueDisabled { get; set; }

            /// <summary>
            /// you can organize a toolbar - pass an action here. Action will be rendered within gui *before* the clear button is rendered.
            /// </summary>
            public Action Toolbar { get; set; }

        }
        #endregion
    }
    #endregion
}
