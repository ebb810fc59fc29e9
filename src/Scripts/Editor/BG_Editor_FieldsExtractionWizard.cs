/*
 * An editor window that reads the instance fields, and optionally the properties, of a class named
 * by its full name and turns them into new fields of one entity. `Open` sets `Meta`, which builds
 * the table over the shared `fields` list. `Extract` refills that list with one row per member and
 * preselects each row's field type by matching the member's value type. The user then edits names
 * and types in the table, and `CreateFields` adds each error-free row to the entity. The same list
 * is read by the table, by the wizard and by each row's duplicate-name check, so all three always
 * see the same rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEditor;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>Extracts fields from arbitrary class and imports them into Database</summary>
    public class BGFieldsExtractionWizard : EditorWindow
    {
        /// <summary>
        /// Rows shown in the table. The table keeps this same list instance, so `Clear` and `Add`
        /// in `Extract` show up without rebuilding the table.
        /// </summary>
        private readonly List<FieldInformation> fields = new List<FieldInformation>();
        private BGMetaEntity meta;
        private FieldsTable table;
        private string className;
        private bool includeProperties;

        public BGMetaEntity Meta
        {
            set
            {
                meta = value;
                // Only this setter creates the table, so a window that was not opened through
                // `Open` has no table and shows the error box in `OnGUI`.
                table = new FieldsTable(meta, fields);
            }
        }

        public static void Open(BGMetaEntity meta)
        {
            var wizard = GetWindow<BGFieldsExtractionWizard>();
            wizard.Meta = meta;
            wizard.titleContent = new GUIContent("Extract fields");
            wizard.Show();
        }

        private void OnGUI()
        {
            // Without an entity and table there is nothing to edit, so only an error message is
            // drawn.
            if (meta == null || table == null)
            {
                BGEditorUtility.HelpBox(
                    "Language.Extract.Error.No.Context", // No context defined(or context lost, sorry)
                    MessageType.Error);
                return;
            }

            try
            {
                BGEditorUtility.UniformStyle(() =>
                {
                    BGEditorUtility.HelpBox(
                        "Language.Extract.Info", // Enter fully qualified class name(for example System.Vector3 or UnityEngine.AI.NavMeshAgent)
                        MessageType.Info);

                    //entity name
                    EditorGUILayout.LabelField(
                        "Common.Entity", // Entity
                        meta.Name, BGStyle.Editor_label);

                    //class name
                    className = EditorGUILayout.TextField(
                        "Language.Extract.Class", // Class
                        className, BGStyle.Editor_textField);

                    //include properties
                    includeProperties = EditorGUILayout.Toggle(
                        "Language.Extract.Add.Properties", // Include properties
                        includeProperties, BGStyle.Editor_toggle);


                    BGEditorUtility.Horizontal(() =>
                    {
                        GUILayout.FlexibleSpace();

                        if (BGEditorUtility.Button(
                            new GUIContent(
                                "Common.Extract", //  Extract
                                "Language.Extract.Extract.Info"), // Try to extract fields from the specified class
                            60)) Extract();

                        if (BGEditorUtility.Button(
                            new GUIContent(
                                "Language.Extract.CreateFields", // Create fields
                                "Language.Extract.CreateFields.Info"), // Create fields defined using next table
                            100)) CreateFields();
                    });
                    table.Gui();
                });
            }
            catch (ExitGUIException)
            {
                // `ExitGUIException` ends the current GUI pass, for example after a column resize
                // or a row removal. The window is repainted so the change shows, and the exception
                // is rethrown so Unity can finish handling it.
                Repaint();
                throw;
            }
        }


        private void CreateFields()
        {
            //check
            BGEditorUtility.ExitIf(fields.Count == 0,
                "Language.Extract.NoFields");//Sorry, there are no fields defined to export!

            int ok = 0, fail = 0;
            foreach (var fieldInformation in fields)
            {
                // Rows that still have a validation error are logged and counted as failures, and
                // no field is created for them.
                if (fieldInformation.error != null)
                {
                    Debug.LogError(fieldInformation.error);
                    fail++;
                    continue;
                }

                try
                {
                    //try custom field creation
                    if (fieldInformation.fieldTypeChooser.OnAddHandler != null)
                    {
                        fieldInformation.fieldTypeChooser.OnAddHandler.AddField(meta, fieldInformation.Name,
                            fieldInformation.fieldTypeChooser.FieldType);
                        ok++;
                        continue;
                    }

                    //default field creation
                    var field = BGUtil.Create<BGField>(fieldInformation.fieldTypeChooser.FieldType, false, meta,
                        fieldInformation.Name);
                    ok++;
                }
                catch (Exception exception)
                {
                    // A failure on one row is logged and counted, and the loop carries on with the
                    // remaining rows.
                    Debug.LogException(exception);
                    fail++;
                }
            }

            // The final message reports both counts. For example, 5 rows with 1 name clash give
            // "Created 4 fields, 1 failed".
            if (fail == 0)
            {
                BGEditorUtility.ShowInfo(
                    "Language.Extract.CreateField.All", //All ok! {0} fields have been created! Data schema have been modified successfully.
                    ok);
                return;
            }

            BGEditorUtility.ShowInfo(
                "Language.Extract.CreateField.Some", //At least 1 field conflicted with another name or wrong definition! Created {0} fields, {1} failed. Please fix wrong fields and try again
                ok, fail);
        }

        private void Extract()
        {
            //check
            BGEditorUtility.ExitIf(string.IsNullOrEmpty(className), "Language.Extract.No.Class.Name"); //Please enter fully qualified class name!
            var type = BGUtil.GetType(className);
            BGEditorUtility.ExitIf(type == null, "Language.Extract.No.Type", className); //Sorry, you don't have {0} type in sources

            //find all available field types
            var tempFieldTypes = BGField.FieldTypes.FindAll(fieldType =>
                BGUtil.HasAttribute<BGField.FieldDescriptor>(fieldType)
                && !string.IsNullOrEmpty(BGEditorUtility.GetAttribute<BGField.FieldDescriptor>(fieldType).Name));

            //creating temporary fields to find out how field type relates to field value type
            var map = new Dictionary<Type, Type> {{typeof(string), typeof(BGFieldString)}};
            // A throwaway row entity in a new repository holds the probe fields, so the real
            // entity is not changed.
            var holder = new BGMetaRow(new BGRepo(), "nothing");
            for (var i = 0; i < tempFieldTypes.Count; i++)
            {
                var tempFieldType = tempFieldTypes[i];
                BGField tempField;
                try
                {
                    // Each field type is created once only to read its `ValueType`. Types that
                    // cannot be created this way are skipped.
                    tempField = BGField.Create(holder, tempFieldType.FullName, BGId.NewId,
                        "field" + i, "", false);
                }
                catch
                {
                    continue;
                }

                // The check keeps the first match, so a later field type with the same value type
                // never replaces it.
                if (!map.TryGetValue(tempField.ValueType, out _)) map.Add(tempField.ValueType, tempFieldType);
            }

            //can clear now
            fields.Clear();

            //add fields
            foreach (var fieldInfo in GetFieldInfos(type, BindingFlags.NonPublic | BindingFlags.Public |
                                                          BindingFlags.Instance))
            {
                // Members whose names contain `BGMetaEntity.NameName` are left out.
                if (fieldInfo.Name.IndexOf(BGMetaEntity.NameName, StringComparison.Ordinal) != -1) continue;

                // The mapped field type is passed to the row, which preselects it only when it is
                // non-null.
                fields.Add(new FieldInformation(fieldInfo, this, BGUtil.Get(map, fieldInfo.FieldType)));
            }

            if (includeProperties)
            {
                foreach (var propertyInfo in GetPropertiesInfos(type, BindingFlags.NonPublic | BindingFlags.Public |
                                                                  BindingFlags.Instance))
                {
                    if (propertyInfo.Name.IndexOf(BGMetaEntity.NameName, StringComparison.Ordinal) != -1) continue;

                    fields.Add(new FieldInformation(propertyInfo, this, BGUtil.Get(map, propertyInfo.PropertyType)));
                }
            }

            BGEditorUtility.ExitOk("Language.Extract.Done", //Got it! We have found {0} fields, take a look
                fields.Count);
        }

        /// <summary>
        /// Same walk as `GetFieldInfos`, but for properties.
        /// </summary>
        private static PropertyInfo[] GetPropertiesInfos(Type type, BindingFlags bindingFlags)
        {
            var fieldInfos = type.GetProperties(bindingFlags);

            // A class that derives straight from `object` needs no walk, because `GetProperties`
            // already returns what it declares.
            if (type.BaseType == typeof(object)) return fieldInfos;

            var newType = type;
            var comparer = new PropertyInfoComparer();
            HashSet<PropertyInfo> set = new HashSet<PropertyInfo>(fieldInfos, comparer);
            // Each class up the base chain is queried itself, because reflection on a derived type
            // does not return private members of its base classes. The comparer removes members
            // found again at a lower level.
            while (newType != typeof(object))
            {
                fieldInfos = newType.GetProperties(bindingFlags);
                set.UnionWith(fieldInfos);
                newType = newType.BaseType;
            }

            return set.ToArray();
        }

        /// <summary>
        /// Example: `B : A`, with `A` declaring private `x` and `B` declaring `y`. `GetFields` on
        /// `B` returns only `y`. The walk adds `x` from `A`, then stops at `object`, giving `y` and
        /// `x`.
        /// </summary>
        public static FieldInfo[] GetFieldInfos(Type type, BindingFlags bindingFlags)
        {
            var fieldInfos = type.GetFields(bindingFlags);

            // A class that derives straight from `object` needs no walk, because `GetFields`
            // already returns what it declares.
            if (type.BaseType == typeof(object)) return fieldInfos;

            var newType = type;
            var comparer = new FieldInfoComparer();
            HashSet<FieldInfo> set = new HashSet<FieldInfo>(fieldInfos, comparer);
            while (newType != typeof(object))
            {
                fieldInfos = newType.GetFields(bindingFlags);
                set.UnionWith(fieldInfos);
                newType = newType.BaseType;
            }

            return set.ToArray();
        }

        /// <summary>
        /// Treats two members as equal when they share a declaring type and a name, so an inherited
        /// member reported by several classes is counted once.
        /// </summary>
        private class FieldInfoComparer : IEqualityComparer<FieldInfo>
        {
            public bool Equals(FieldInfo x, FieldInfo y)
            {
                return x.DeclaringType == y.DeclaringType && x.Name == y.Name;
            }

            public int GetHashCode(FieldInfo obj)
            {
                // The hash mixes the same two parts that `Equals` compares, so members that are
                // equal always hash the same.
                return obj.Name.GetHashCode() ^ obj.DeclaringType.GetHashCode();
            }
        }

        private class PropertyInfoComparer : IEqualityComparer<PropertyInfo>
        {
            public bool Equals(PropertyInfo x, PropertyInfo y)
            {
                return x.DeclaringType == y.DeclaringType && x.Name == y.Name;
            }

            public int GetHashCode(PropertyInfo obj)
            {
                return obj.Name.GetHashCode() ^ obj.DeclaringType.GetHashCode();
            }
        }


        /// <summary>
        /// Editable grid with one row per extracted member: name, type chooser, settings, error and
        /// remove columns.
        /// </summary>
        private class FieldsTable : BGTableView<FieldInformation>
        {
            private readonly BGMetaEntity meta;
            private readonly List<FieldInformation> fields;

            private float nameWidth;
            private float typeWidth;
            private readonly float settingsWidth;
            /// <summary>
            /// Column widths. Every one except `settingsWidth` can be resized through its setter.
            /// </summary>
            private float errorWidth;

            public FieldsTable(BGMetaEntity meta, List<FieldInformation> fields)
            {
                this.meta = meta;
                this.fields = fields;

                nameWidth = BGEditorUtility.GetContentSize("Common.Name", true).x;
                // Adds 20 to make room for the expand arrow.
                typeWidth = BGEditorUtility.GetContentSize("Language.Field.Type", true).x + 20 /*expanded arrow*/;

                settingsWidth = 55;
                // The error column is at least as wide as the name column.
                errorWidth = Math.Max(BGEditorUtility.GetContentSize("Common.Error", true).x + 40,
                    nameWidth);

                AddColumn(
                    () => fields,
                    (model, context) => model.Name =
                        EditorGUILayout.TextField(model.Name, BGStyle.CellLB, context.Options),
                    size: () => nameWidth,
                    sizeSetter: width =>
                    {
                        nameWidth = width;
                        // Ends this GUI pass so the next layout uses the new width.
                        GUIUtility.ExitGUI();
                    }
                );

                //show input field
                AddColumn(header: "Language.Field.Type",
                    cellGUI: (model, context) =>
                        model.fieldTypeChooser.Gui(null, BGStyle.CellButtonLB, context.Options, false),
                    size: () => typeWidth,
                    sizeSetter: width =>
                    {
                        typeWidth = width;
                        GUIUtility.ExitGUI();
                    }
                );

                AddColumn(header: "Language.Field.Settings",
                    cellGUI: (model, context) =>
                    {
                        var handler = model.fieldTypeChooser.OnAddHandler;
                        if (handler != null && handler.HasGUI)
                        {
                            if (GUILayout.Button("Language.Field.Settings.Button", BGStyle.CellButtonLB,
                                context.Options))
                                BGPopup.Popup("Language.Field.Settings.Modify", 300, 200,
                                    popup =>
                                    {
                                        handler.OnGui(meta, model.fieldTypeChooser.FieldType);
                                    });
                        }
                        else
                        {
                            GUILayout.Label("Common.No.Options", BGStyle.CellLB, context.Options);
                        }
                    },
                    size: () => settingsWidth);

                AddColumn(
                    () => fields,
                    (model, context) =>
                    {
                        // The empty label keeps the cell in the layout when the row has no error.
                        if (model.error == null) GUILayout.Label("", BGStyle.CellLB, context.Options);
                        else
                            GUILayout.Label(model.error,
                                new GUIStyle(BGStyle.CellLB) {normal = {textColor = Color.red}}, context.Options);
                    },
                    size: () => errorWidth,
                    sizeSetter: width =>
                    {
                        errorWidth = width;
                        GUIUtility.ExitGUI();
                    }
                );


                //Remove button
                AddColumn(header: "Language.Table.Remove",
                    cellGUI: (model, context) =>
                    {
                        if (GUILayout.Button("", BGStyle.ButtonDelete, context.Options))
                        {
                            // The row is removed from the shared list. `ExitGUI` then stops this
                            // pass so the changed list is not drawn any further in it.
                            fields.Remove(model);
                            GUIUtility.ExitGUI();
                        }
                    },
                    size: () => settingsWidth);

                rowHeight = BGEditorUtility.MinRowHeight;
            }
        }

        /// <summary>
        /// One candidate field: an editable name, its own type chooser and the current validation
        /// message.
        /// </summary>
        private class FieldInformation : BGObjectI
        {
            public readonly BGFieldsExtractionWizard wizard;
            private string name;
            public BGFieldChooser fieldTypeChooser;
            public string error;

            public BGId Id => id;

            public string Name
            {
                get => name;
                set
                {
                    // Setting the same name again skips the revalidation.
                    if (name == value) return;
                    name = value;
                    UpdateError();
                }
            }

            private readonly BGId id = BGId.NewId;

            public FieldInformation(string name, BGFieldsExtractionWizard wizard, Type fieldType)
            {
                this.name = name;
                this.wizard = wizard;

                // Each row gets its own chooser with no filter, unlike the wizard's
                // `tempFieldTypes`, so deprecated types are not offered.
                fieldTypeChooser = new BGFieldChooser(wizard.meta, null);
                // The subscription is made before the type is preset, so the preset already
                // triggers validation.
                fieldTypeChooser.OnChange += UpdateError;
                if (fieldType != null) fieldTypeChooser.FieldType = fieldType;
                // This explicit call is still needed. A type that is not in the chooser's list
                // leaves `index` at -1, and `ChangeValue` then returns early without raising
                // `OnChange`.
                UpdateError();
            }

            public FieldInformation(FieldInfo fieldInfo, BGFieldsExtractionWizard wizard, Type fieldType) : this(
                fieldInfo.Name, wizard, fieldType)
            {
            }

            public FieldInformation(PropertyInfo propertyInfo, BGFieldsExtractionWizard wizard, Type fieldType) : this(
                propertyInfo.Name, wizard, fieldType)
            {
            }

            /// <summary>
            /// The checks run in order and only the first failing one is reported: empty name,
            /// invalid name, name already on the entity, name repeated in another row, no type
            /// chosen.
            /// </summary>
            public void UpdateError()
            {
                error = null;

                if (string.IsNullOrEmpty(name))
                {
                    error = "Language.Error.No.FieldName"; //Field Name can't be empty, enter no blank name
                    return;
                }

                var checkResult = BGMetaObject.CheckName(name);

                if (checkResult != null)
                {
                    error = checkResult;
                    return;
                }

                if (wizard.meta.HasField(name))
                {
                    error = "Language.Error.Type.HasField" + //Entity already has field with such name: 
                            name;
                    return;
                }

                // Other rows are compared by name. The row itself is skipped by reference, because
                // it is in the same list.
                foreach (var fieldInformation in wizard.fields)
                {
                    if (ReferenceEquals(fieldInformation, this)) continue;

                    if (fieldInformation.name != name) continue;

                    error = "Language.Sadly.Field.Name.Duplicated" + name; //Sadly, we already have field with name 
                    break;
                }

                // A missing type is reported only when the name passed every check.
                if (error == null && fieldTypeChooser.FieldType == null)
                    error = "Language.Error.No.Field.Type";
            }
        }
    }
}
