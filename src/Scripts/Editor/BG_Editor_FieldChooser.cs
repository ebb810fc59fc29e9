/*
 * Lets the editor user pick one field type from a sorted pop-up menu and keeps the chosen type's
 * add-handler in step with the choice. The constructor builds two parallel lists once:
 * `fieldTypes` and `fieldTypeNames` share indexes, and `index` points into both, with -1 meaning
 * nothing is chosen. Every valid menu pick goes through `ChangeValue`, which updates `index`,
 * looks up the add-handler through `WithManager` and raises `OnChange`. `Gui` draws the selector
 * button and, when the chosen type's handler has its own GUI, that handler's settings pane below
 * it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using UnityEditor;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    public class BGFieldChooser
    {
        //fields
        public event Action OnChange;

        /// <summary>
        /// Menu labels, index-aligned with `fieldTypes`: the descriptor folder, a backslash, then
        /// the type name.
        /// </summary>
        private readonly List<String> fieldTypeNames = new List<string>();
        private readonly List<Type> fieldTypes = new List<Type>();

        /// <summary>
        /// Position in both lists of the chosen type, or -1 when none is chosen.
        /// </summary>
        private int index = -1;
        /// <summary>
        /// Add-handler of the chosen type's manager; null when nothing is chosen or the type has no
        /// manager.
        /// </summary>
        private BGFieldManagerA.AddHandler onAddHandler;
        private readonly BGMetaEntity meta;

        public Type FieldType
        {
            get
            {
                if (index >= 0) return fieldTypes[index];
                return null;
            }
            set
            {
                // Null clears the choice directly, without going through `ChangeValue` and without
                // raising `OnChange`.
                if (value == null)
                {
                    index = -1;
                }
                else
                {
                    // A type not in the list gives -1, which `ChangeValue` treats as "no choice".
                    var newIndex = fieldTypes.IndexOf(value);
                    ChangeValue(newIndex);
                }
            }
        }

        public BGFieldManagerA.AddHandler OnAddHandler => onAddHandler;

        //methods
        public BGFieldChooser(BGMetaEntity meta, Predicate<Type> filter = null)
        {
            this.meta = meta;

            //check all field types, getting only ones with name
            var tempFieldTypes = BGField.FieldTypes.FindAll(type => BGUtil.HasAttribute<BGField.FieldDescriptor>(type)
                                                                    && !string.IsNullOrEmpty(BGEditorUtility
                                                                       .GetAttribute<BGField.FieldDescriptor>(type)
                                                                       .Name)
                                                                    &&
                                                                    string.IsNullOrEmpty(BGEditorUtility
                                                                       .GetAttribute<BGField.FieldDescriptor>(type)
                                                                       .DeprecatedNote)
                                                                    && (filter == null || filter(type)));

            //making sure we don't have attributes with various names
            var names = new HashSet<string>();
            foreach (var type in tempFieldTypes)
            {
                var key = BGAttribute.GetName(type);
                // `HashSet.Add` returns false on a repeat, so two types with the same name stop
                // construction with an exception.
                if (!names.Add(key))
                    throw new BGException("Language.Sadly.Field.NameDuplicated", // Sadly, we have to types with the same name "{0}": {1}
                                          key, type.FullName);
            }

            // Ordinal sort by descriptor name, so the menu order is fixed and independent of
            // culture.
            tempFieldTypes.Sort((a, b) => string.Compare(
                BGEditorUtility.GetAttribute<BGField.FieldDescriptor>(a).Name,
                BGEditorUtility.GetAttribute<BGField.FieldDescriptor>(b).Name,
                StringComparison.Ordinal));

            fieldTypes.AddRange(tempFieldTypes);

            fieldTypeNames.AddRange(tempFieldTypes.ConvertAll(type =>
            {
                var folder = BGEditorUtility.GetAttribute<BGField.FieldDescriptor>(type).Folder;
                return (string.IsNullOrEmpty(folder) ? "" : folder + '\\') + BGAttribute.GetName(type);
            }));
        }

        private void ChangeValue(int value)
        {
            // Re-picking the current entry does nothing and raises no event.
            if (index == value) return;

            // Out-of-range values, including -1, clear both the choice and the handler.
            if (value >= 0 && value < fieldTypes.Count)
            {
                index = value;
                WithManager(fieldTypes[index], manager => onAddHandler = manager.GetAddHandler(),
                    () => onAddHandler = null);
            }
            else
            {
                index = -1;
                onAddHandler = null;
            }

            OnChange?.Invoke();
        }

        public void Gui(string label = null, GUIStyle style = null, GUILayoutOption[] options = null,
                        bool showAdditional = true)
        {
            BGEditorUtility.Horizontal(() =>
            {
                if (label != null) BGEditorUtility.Label("Language.Field.Type", 46);

                //selector box
                if (GUILayout.Button(index >= 0 ? BGAttribute.GetName(fieldTypes[index]) : "-",
                    style ?? BGStyle.Button, options ?? new[] {GUILayout.ExpandWidth(true)}))
                {
                    var menu = new GenericMenu();

                    // The index is passed as menu user data instead of being captured. A `for`
                    // loop variable is shared by all closures, so capturing it would make every
                    // item select the final value.
                    for (var i = 0; i < fieldTypeNames.Count; i++)
                        menu.AddItem(new GUIContent(fieldTypeNames[i]), this.index == i,
                            delegate(object data) { ChangeValue((int) data); }, i);

                    menu.ShowAsContext();
                }
            });

            // The settings pane is drawn only when it is requested, a type is chosen, and that
            // type's handler reports a GUI.
            if (showAdditional && index >= 0 && onAddHandler != null && onAddHandler.HasGUI)
                WithManager(fieldTypes[index], manager =>
                {
                    BGEditorUtility.Vertical(BGStyle.Pane,
                        () => { onAddHandler.OnGui(meta, fieldTypes[index]); });
                });
        }

        public void WithManager(Type fieldType, Action<BGFieldManagerA> action, Action noManagerAction = null)
        {
            // When no manager exists, the optional fallback runs instead of the action.
            var manager = BGFieldManagerA.GetManager(fieldType, false);

            if (manager == null)
            {
                if (noManagerAction != null) noManagerAction();
                return;
            }

            action(manager);
        }
    }
}
