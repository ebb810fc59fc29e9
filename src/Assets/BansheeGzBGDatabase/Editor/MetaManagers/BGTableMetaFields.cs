/*
 * Draws an editor table of one table's fields, one row per field, and lets the user edit each
 * field's name, flags, default value, comment and settings. The constructor sets a Provider that
 * fills a reused buffer from the meta, keeps names that match the filter and then cuts one page
 * with the pager. It also adds each column; resizable ones read and write their width in the
 * editor settings model and call FireChange after each write. The id column's context menu
 * reorders fields with SwapFields and opens popups for button-text and string-formatter settings.
 * Deleting a field, or a flag set through FieldWasAdded, throws MetaStructureChanged to end the
 * current GUI pass.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BansheeGz.BGDatabase;
using UnityEditor;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>
    /// Table view over BGField rows whose rows come from the Provider delegate set in the
    /// constructor, not from the base constructor argument, which is null.
    /// </summary>
    public class BGTableMetaFields : BGTableView<BGField>
    {
        /// <summary>
        /// Id column whose context menu moves the field, edits its button-text and formatter
        /// settings and adds the shared field menu items; Meta is the table the row's field belongs
        /// to.
        /// </summary>
        protected class ColumnFieldIdWithMenu : ColumnIdWithMenu
        {
            /// <summary>
            /// When true, the change-type item is left out of the menu entirely (see AddEditType).
            /// </summary>
            private readonly bool isView;

            public ColumnFieldIdWithMenu(BGMetaEntity meta, bool isView) : base(meta)
            {
                this.isView = isView;
            }

            /// <summary>
            /// Builds the right-click menu for one field row: change type, move up/down, move to a
            /// position, swap with a position, button-text config, string formatter, then the
            /// shared items from BGEditorUtility.AddMenuItems.
            /// </summary>
            protected override void AddMenuItems(BGId val, Vector2 mousePos, GenericMenu menu)
            {
                // The position is read once when the menu is built, so every handler below works
                // from the field's position at right-click time.
                int index = Meta.GetFieldIndex(val);
                BGField field = Meta.GetField(val, true);
                // The manager is only used to check whether the field type supports button text,
                // which decides if that section is shown.
                var manager = BGFieldManagerA.GetManager(field.GetType(), true);
                
                AddEditType(menu, field);

                menu.AddSeparator(null);
                menu.AddDisabledItem(new GUIContent(va.apa.kr()), false);

                // Moving up needs a field above; at position 0 the item is shown disabled instead
                // of being dropped, so the menu layout stays the same for every row.
                if (index > 0)
                {
                    menu.AddItem(new GUIContent(va.apa.l()), false, tObject =>
                    {
                        Meta.SwapFields(index, index - 1);
                        // Asks the table to drop its hot control after the swap so a control that
                        // had focus does not stay tied to the row that moved.
                        RemoveHotControlRequest = true;
                    }, null);
                }
                else
                {
                    menu.AddDisabledItem(new GUIContent(va.apa.l()));
                }

                // Moving down needs a field below; with 5 fields only positions 0 to 3 get an
                // enabled item.
                if (index < Meta.CountFields - 1)
                {
                    menu.AddItem(new GUIContent(va.apa.M()), false, tObject =>
                    {
                        Meta.SwapFields(index, index + 1);
                        RemoveHotControlRequest = true;
                    }, null);
                }
                else
                {
                    menu.AddDisabledItem(new GUIContent(va.apa.M()));
                }

                // Move-to-position: the popup keeps the typed target in a captured local, so the
                // value survives from one popup redraw to the next.
                menu.AddItem(new GUIContent(va.apa.m()), false, delegate (object o)
                {
                    // TransferFocus wraps the int field (Start before it, End after it) so the
                    // popup's text box can take keyboard focus.
                    var tfi = new BGTableFocusController.TransferFocus(true);
                    var indexTo = 0;
                    BGPopup.Popup(va.apa.oQ(), 300, 100, delegate (BGPopup bgPopup)
                    {
                        // ReSharper disable AccessToModifiedClosure
                        tfi.Start();
                        indexTo = EditorGUILayout.IntField(va.apa.IK() + (Meta.CountFields - 1) + va.apa.Ik(), indexTo, BGStyle.Editor_textField);
                        tfi.End();
                        if (!BGEditorUtility.Button(va.apa.IL(), 100))
                        {
                            return;
                        }

                        // Each validation is passed to CloseIf with the value to show: first the
                        // target equal to the current position, then a target outside
                        // 0..CountFields-1.
                        bgPopup.CloseIf(indexTo == index, va.apa.or(), indexTo);
                        bgPopup.CloseIf(indexTo < 0 || indexTo >= Meta.CountFields, va.apa.IM(), Meta.CountFields - 1);
                        // ReSharper restore AccessToModifiedClosure
                        if (indexTo < index)
                        {
                            for (int i = index; i > indexTo; i--)
                            {
                                Meta.SwapFields(i, i - 1);
                            }
                        }
                        else
                        {
                            // Moving down the same way: from 1 to 4 swaps (1,2), (2,3), (3,4), so
                            // the fields formerly at 2..4 end up at 1..3.
                            for (int i = index; i < indexTo; i++)
                            {
                                Meta.SwapFields(i, i + 1);
                            }
                        }

                        bgPopup.Close();
                    }, null, delegate { return mousePos; });
                }, null);


                // Swap-with-position: same popup as move-to-position, but the two fields trade
                // places in one SwapFields call and the fields between them stay where they are.
                menu.AddItem(new GUIContent(va.apa.N()), false, delegate (object o)
                {
                    var tfi = new BGTableFocusController.TransferFocus(true);
                    var indexTo = 0;
                    BGPopup.Popup(va.apa.oq(), 300, 100, delegate (BGPopup bgPopup)
                    {
                        // ReSharper disable AccessToModifiedClosure
                        tfi.Start();
                        indexTo = EditorGUILayout.IntField(va.apa.Im() + (Meta.CountFields - 1) + va.apa.Ik(), indexTo, BGStyle.Editor_textField);
                        tfi.End();
                        if (!BGEditorUtility.Button(va.apa.IN(), 100))
                        {
                            return;
                        }
                        // ReSharper restore AccessToModifiedClosure
                        bgPopup.CloseIf(indexTo == index, va.apa.or(), indexTo);
                        bgPopup.CloseIf(indexTo < 0 || indexTo >= Meta.CountFields, va.apa.IM(), Meta.CountFields - 1);
                        // Unlike the move handler, only the two positions change; e.g. swapping 1
                        // and 4 leaves fields 2 and 3 untouched.
                        Meta.SwapFields(index, indexTo);

                        bgPopup.Close();
                    }, null, delegate { return mousePos; });
                }, null);


                // The button-text section appears only for field types whose manager implements
                // BGFieldManagerWithButtonI.
                if (manager is BGFieldManagerWithButtonI)
                {
                    menu.AddSeparator(va.apa.K());

                    // The item label ends in one of two texts depending on whether a per-field
                    // config already exists in the settings model.
                    bool hasFormattingConfigForObject = BGSettingsEditor.Model.Id2FieldConfig.ContainsKey(field.Id);
                    menu.AddItem(new GUIContent(va.apa.kS() + (hasFormattingConfigForObject ? va.apa.ks() : va.apa.CK())), false, delegate
                    {
                        // All button-text provider implementations except the two excluded types
                        // make up the choices for Class mode.
                        var types = BGUtil.GetAllImplementations(typeof(BGButtonTextProviderI),
                                                    type =>
                                                    type != typeof(BGButtonTextProviderGraph)
                                                    &&
                                                    type !=
                                                    typeof(
                                                        BGButtonTextProviderNestedWithMetaReference));
                        // Slot 0 is null and stands for "no provider"; real types start at 1, so
                        // index 0 maps to a null BTProviderClass below.
                        types.Insert(0, null);
                        var providerIndex = 0;

                        BGFieldConfigModel configForObject;
                        // Re-reads the config from the settings model each time, because the
                        // toggle in the popup can add or remove it between redraws.
                        BGFieldConfigModel getConfigForObject()
                        {
                            BGSettingsEditor.Model.Id2FieldConfig.TryGetValue(field.Id, out configForObject);
                            return configForObject;
                        }

                        // Restores the popup selection from the saved class name; FindIndex skips
                        // the null slot, so a found index is at least 1 and a missing class leaves
                        // the selection at "none".
                        configForObject = getConfigForObject();
                        //restore
                        if (configForObject != null && !string.IsNullOrEmpty(configForObject.BTProviderClass))
                        {
                            var found = types.FindIndex(type =>
                                type != null &&
                                type.FullName ==
                                configForObject.BTProviderClass);
                            if (found > 0)
                            {
                                providerIndex = found;
                            }
                        }

                        BGPopup.Popup(va.apa.oR(), 500, 300, delegate (BGPopup popup)
                            {
                                configForObject = getConfigForObject();
                                // The toggle adds a fresh config for this field when switched on
                                // and removes it when switched off; either way FireChange is
                                // called to persist the settings.
                                BGEditorUtility.Toggle(va.apa.oS(), configForObject != null, set =>
                                {
                                    if (set)
                                    {
                                        BGSettingsEditor.Model.Id2FieldConfig.Add(field.Id, new BGFieldConfigModel());
                                    }
                                    else
                                    {
                                        BGSettingsEditor.Model.Id2FieldConfig.Remove(field.Id);
                                    }

                                    BGSettingsEditor.FireChange();
                                });
                                // With no config for the field, nothing below the toggle is drawn.
                                if (configForObject != null)
                                {
                                    // The mode popup writes back and fires a change only when the
                                    // chosen value differs, so redraws without edits do not mark
                                    // settings dirty.
                                    var value = (BGFieldConfigModel.BTModeEnum)EditorGUILayout.EnumPopup(va.apa.os(), configForObject.BTMode, BGStyle.Editor_MiniPopup);
                                    if (value != configForObject.BTMode)
                                    {
                                        configForObject.BTMode = value;
                                        BGSettingsEditor.FireChange();
                                    }

                                    switch (configForObject.BTMode)
                                    {
                                        // Class mode: pick a provider type, show its status and
                                        // description, and edit the parameters it declares.
                                        case BGFieldConfigModel.BTModeEnum.Class:
                                            {
                                                // Popup entries: slot 0 gets the "none" label, types
                                                // without BGButtonTextProviderAttribute show their
                                                // full name, and attributed types show their
                                                // attribute name with a prefix that depends on
                                                // BuiltIn.
                                                var chosenIndex = EditorGUILayout.Popup(va.apa.oT(), providerIndex,
                                                    types.ConvertAll(type =>
                                                    {
                                                        if (type == null)
                                                        {
                                                            return va.apa.ln();
                                                        }

                                                        var attribute = BGUtil.GetAttribute<BGButtonTextProviderAttribute>(type, true);
                                                        if (attribute == null)
                                                        {
                                                            return type.FullName;
                                                        }

                                                        return (attribute.BuiltIn ? va.apa.op() : va.apa.K()) + attribute.Name;
                                                    }).ToArray(), BGStyle.Editor_MiniPopup);
                                                // Switching provider clears stored parameters, since
                                                // parameter names belong to the previous provider
                                                // type.
                                                if (chosenIndex != providerIndex)
                                                {
                                                    providerIndex = chosenIndex;
                                                    configForObject.BTProviderClass =
                                                        providerIndex == 0 ? null : types[providerIndex].FullName;
                                                    configForObject.BTParameters.Clear();
                                                    BGSettingsEditor.FireChange();
                                                }

                                                string status;
                                                string desc = null;
                                                BGButtonTextProviderI instance = null;

                                                // The status line is worked out from the saved class
                                                // name in steps: empty name, type not found, type
                                                // not a BGButtonTextProviderI, or a usable type.
                                                if (string.IsNullOrEmpty(configForObject.BTProviderClass))
                                                {
                                                    status = va.apa.ot();
                                                }
                                                else
                                                {
                                                    var selectedType =
                                                        BGUtil.GetType(configForObject.BTProviderClass);
                                                    if (selectedType == null)
                                                    {
                                                        status = va.apa.oU();
                                                    }
                                                    else if (!typeof(BGButtonTextProviderI).IsAssignableFrom(
                                                                 selectedType))
                                                    {
                                                        status = va.apa.ou();
                                                    }
                                                    else
                                                    {
                                                        var btProviderAttribute
                                                            = BGUtil.GetAttribute<BGButtonTextProviderAttribute>(
                                                                selectedType, true);
                                                        if (btProviderAttribute != null)
                                                        {
                                                            desc
                                                                = btProviderAttribute.Description;
                                                        }

                                                        // A throwaway instance is created only to read its
                                                        // parameter names; if the constructor throws, the
                                                        // exception is logged, instance stays null and no
                                                        // parameter fields are drawn.
                                                        try
                                                        {
                                                            instance =
                                                                (BGButtonTextProviderI)
                                                                Activator
                                                                    .CreateInstance(
                                                                        selectedType);
                                                        }
                                                        catch (Exception e)
                                                        {
                                                            Debug.LogException(e);
                                                        }

                                                        status = va.apa.oV();
                                                    }
                                                }

                                                EditorGUILayout.LabelField(va.apa.dK(), status);

                                                if (desc != null)
                                                {
                                                    BGEditorUtility.HelpBox(desc);
                                                }

                                                // Parameter fields are drawn only when the instance
                                                // declares a non-empty Parameters array.
                                                if (instance is BGButtonTextProviderWithParameters
                                                        instanceWithParams
                                                    && instanceWithParams
                                                        .Parameters != null &&
                                                    instanceWithParams.Parameters.Length > 0)
                                                {
                                                    foreach (var paramName in instanceWithParams
                                                                         .Parameters)
                                                    {
                                                        // A missing key leaves paramValue null, so the text
                                                        // field starts empty for parameters that were never
                                                        // set.
                                                        configForObject.BTParameters
                                                            .TryGetValue(paramName, out var paramValue);
                                                        // ReSharper disable AccessToModifiedClosure
                                                        BGEditorUtility.TextField(va.apa.ov() + paramName + va.apa.Bh(), paramValue, text =>
                                                        {
                                                            // Clearing the text removes the key, so only
                                                            // non-empty parameter values are stored.
                                                            if (string.IsNullOrEmpty(text))
                                                            {
                                                                configForObject.BTParameters.Remove(paramName);
                                                            }
                                                            else
                                                            {
                                                                configForObject.BTParameters
                                                                    [paramName] = text;
                                                            }

                                                            BGSettingsEditor.FireChange();
                                                        });
                                                        // ReSharper restore AccessToModifiedClosure
                                                    }
                                                }

                                                break;
                                            }
                                        // Graph mode: the button opens a calculation graph that
                                        // returns a string, starting from a new graph when none is
                                        // saved or from the saved JSON otherwise.
                                        case BGFieldConfigModel.BTModeEnum.Graph:
                                            if (BGEditorUtility.Button(va.apa.oW()))
                                            {
                                                BGCalcGraph graph = null;
                                                if (string.IsNullOrEmpty(configForObject.BTGraph))
                                                {
                                                    graph = BGCalcGraph.NewGraph(
                                                        BGCalcTypeCodeRegistry.String);
                                                }
                                                else
                                                {
                                                    graph = BGCalcGraph.ExistingGraph();
                                                    graph.FromJsonString(
                                                        configForObject.BTGraph);
                                                }

                                                // The popup is closed before the graph window opens,
                                                // so only the graph window stays on screen.
                                                popup.Close();

                                                BGCalcWindow.OpenWindow(
                                                    new BGCalcGraphViewContext(graph,
                                                        BGCalcTypeCodeRegistry.String,
                                                        default(BGCalcGraphTypeEnum)),
                                                    delegate
                                                    {
                                                        // The window's callback writes the graph back as
                                                        // JSON into the config and persists it, so the graph
                                                        // is stored only through this callback.
                                                        configForObject.BTGraph =
                                                            graph
                                                                .ToJsonString();
                                                        BGSettingsEditor.FireChange();
                                                    });
                                            }

                                            break;
                                        // Any mode value other than Class or Graph throws.
                                        default:
                                            throw new ArgumentOutOfRangeException();
                                    }
                                }
                            }, null, delegate { return mousePos; }, null);
                    }, null);
                }


                menu.AddSeparator(va.apa.K());
                // Formatter choice is offered only when the stored value is of the field's
                // ValueType; otherwise the item is shown disabled.
                if (field.StoredValueIsTheSameAsValueType)
                {
                    // The current formatter name is captured for the menu label; an empty value
                    // shows the "none" text.
                    var currentVal = field.CustomStringFormatterTypeAsString;
                    menu.AddItem(
                        new GUIContent(va.apa.kT() + (string.IsNullOrEmpty(currentVal)
                                           ? va.apa.cC()
                                           : currentVal) + va.apa.Bh()), false, delegate
                                           {
                                               // Collects every loaded type that implements
                                               // BGStringFormatter<T> with T equal to the field's
                                               // ValueType; for a string field only
                                               // BGStringFormatter<string> implementers match.
                                               var customFormatterType = typeof(BGStringFormatter<>);
                                               var types = BGUtil.GetTypes(
                                                   type =>
                                                       type.GetInterfaces().Any(f =>
                                                       {
                                                           return f.IsGenericType &&
                                                                   f.GetGenericTypeDefinition() ==
                                                                   customFormatterType &&
                                                                   f.GetGenericArguments()[0] ==
                                                                   field.ValueType;
                                                       }),
                                                   true);
                                               // Slot 0 again means "no formatter" and is mapped to
                                               // null when chosen.
                                               types.Insert(0, null);

                                               int formatterIndex;
                                               if (string.IsNullOrEmpty(currentVal))
                                               {
                                                   formatterIndex = 0;
                                               }
                                               else
                                               {
                                                   formatterIndex =
                                                       types.FindIndex(f =>
                                                           f != null &&
                                                           string.Equals(
                                                               f.FullName,
                                                               currentVal));
                                                   // A saved formatter name that matches no loaded type
                                                   // falls back to slot 0, so the popup shows "none".
                                                   if (formatterIndex < 0)
                                                   {
                                                       formatterIndex = 0;
                                                   }
                                               }

                                               BGPopup.Popup(va.apa.ow(),
                                                   500,
                                                   200,
                                                   delegate (BGPopup bgPopup)
                                                   {
                                                       // Re-read on each redraw so the labels reflect a
                                                       // change made by the popup below during the previous
                                                       // pass.
                                                       currentVal =
                                                           field
                                                               .CustomStringFormatterTypeAsString;
                                                       BGEditorUtility.HelpBox(va.apa.oX());
                                                       EditorGUILayout.LabelField(va.apa.dS(),
                                                           string.IsNullOrEmpty(currentVal)
                                                               ? va.apa.cC()
                                                               : currentVal);
                                                       // Status is the "none" text when no formatter is
                                                       // set; otherwise it depends on
                                                       // CustomStringFormatSupported.
                                                       EditorGUILayout.LabelField(va.apa.dK(),
                                                           string.IsNullOrEmpty(currentVal)
                                                               ? va.apa.cC()
                                                               : field
                                                                   .CustomStringFormatSupported
                                                               ? va.apa.oY()
                                                               : va.apa.ox());

                                                       // Count 1 means only the null slot exists, i.e. no
                                                       // formatter type matches the value type; a warning
                                                       // naming the type is shown and no selector is drawn.
                                                       if (types.Count == 1)
                                                       {
                                                           BGEditorUtility.HelpBox(
                                                               va.apa.oy() +
                                                               field.ValueType.FullName +
                                                               va.apa.oZ(), MessageType.Warning);
                                                           return;
                                                       }

                                                       var newIndex = EditorGUILayout.Popup(va.apa.oz(),
                                                           formatterIndex,
                                                           types.ConvertAll(type =>
                                                               type == null ? va.apa.cC() : type.FullName)
                                                               .ToArray(), BGStyle.Editor_MiniPopup);
                                                       // The field is written only when the selection
                                                       // changes; choosing slot 0 clears the formatter by
                                                       // setting null.
                                                       if (formatterIndex != newIndex)
                                                       {
                                                           field.CustomStringFormatterTypeAsString
                                                               = newIndex == 0
                                                                     ? null
                                                                     : types[newIndex].FullName;
                                                           formatterIndex = newIndex;
                                                       }
                                                   }, null,
                                                   delegate { return mousePos; });
                                           }, null);
                }
                else
                {
                    menu.AddDisabledItem(new GUIContent(va.apa.kt()));
                }

                BGEditorUtility.AddMenuItems<BGMenuItemField, BGField>(menu, true, field);
            }

            /// <summary>
            /// Adds the change-type item: left out when the table is a view, shown disabled with a
            /// tooltip when BGChangeFieldTypeWindow does not support the field, otherwise opens
            /// that window for this single field.
            /// </summary>
            private void AddEditType(GenericMenu menu, BGField f)
            {
                if (isView)
                {
                    return;
                }

                if (!BGChangeFieldTypeWindow.IsFieldSupported(f))
                {
                    menu.AddDisabledItem(new GUIContent(va.apa.cq(), va.apa.kU()));
                    return;
                }

                menu.AddItem(new GUIContent(va.apa.cq()), false, () =>
                {
                    BGChangeFieldTypeWindow.OpenChangeFieldTypeWindow(
                        new List<BGField>()
                        {
                            f
                        });
                });
            }
        }

        /// <summary>
        /// Editable name column; the name is committed only when the delayed text field reports a
        /// changed value.
        /// </summary>
        private class ColumnFieldName : Column
        {
            public ColumnFieldName() : base(va.apa.aL())
            {
                UseGuiMethod = true;
                GetWidth = () => BGSettingsEditor.Model.ColumnWidthFieldName;
                SetWidth = value =>
                {
                    BGSettingsEditor.Model.ColumnWidthFieldName = value;
                    BGSettingsEditor.FireChange();
                };
                Tooltip = () => va.apa.PA();
                // Disabled for entity-name fields and for system or addon fields, except the owner
                // relation of a nested table that IsReplacementNonEditable matches, which stays
                // enabled.
                IsDisabled = field => (field is BGFieldEntityNameContract || IsSystemNestedForBG(field)) && !IsReplacementNonEditable(field);
            }

            public override void OnGui(BGField field, BGFieldViewContext context)
            {
                var oldName = field.Name;
                // DelayedTextField returns the new text only when editing ends, so the name is not
                // validated and set on every keystroke.
                var newName = EditorGUILayout.DelayedTextField(oldName, context.Last ? BGStyle.Cell : BGStyle.CellLB, context.Options);
                if (!string.Equals(oldName, newName))
                {
                    // CheckNameForNewMetaObject returns an error message or null; an error is
                    // thrown so CatchException handles it, and the name is not set.
                    BGEditorUtility.CatchException(() =>
                    {
                        var error = BGUtil.CheckNameForNewMetaObject(newName);
                        if (error != null)
                        {
                            throw new Exception(error);
                        }

                        field.Name = newName;
                    }, GUIUtility.ExitGUI, null, true);
                }
            }
        }


        /// <summary>
        /// Not used by any code shown here.
        /// </summary>
        private string noSupportComment;

        /// <summary>
        /// Set through FieldWasAdded and consumed by Gui on the next Repaint event.
        /// </summary>
        private bool lazyPageRecalculation;

        /// <summary>
        /// Buffer that meta.FindFields fills on each Provider call, reused so the field list is not
        /// reallocated each time.
        /// </summary>
        private readonly List<BGField> fieldsForView = new List<BGField>();
        private readonly BGFieldChooser fieldChooser;
        private readonly BGPager<BGField> pager;
        private readonly BGFieldTableSelection selection;

        /// <summary>
        /// Case-insensitive name filter edited in the header; null or empty shows every field.
        /// </summary>
        private string filter;

        /// <summary>
        /// Write-only: setting true makes the next repaint throw MetaStructureChanged so the row
        /// list is rebuilt with the new field.
        /// </summary>
        public bool FieldWasAdded
        {
            set => lazyPageRecalculation = value;
        }

        public bool FilterEnabled => !string.IsNullOrEmpty(filter);


        public BGTableMetaFields(BGMetaEntity meta, bool isView) : base(null)
        {
            UseScrollView = true;

            fieldChooser = new BGFieldChooser(meta);

            selection = new BGFieldTableSelection(meta, this);

            // The pager counts against the table's total field count, while Provider hands it the
            // already filtered list.
            pager = new BGPager<BGField>(() => meta.CountFields)
            {
                SizeGetter = () => BGSettingsEditor.Model.FieldsCount,
                SizeSetter = value =>
                {
                    // Returning when the size is unchanged avoids calling FireChange on every
                    // redraw.
                    if (BGSettingsEditor.Model.FieldsCount == value)
                    {
                        return;
                    }
                    // A page size of zero or less is replaced with 30; e.g. entering 0 stores 30.
                    if (value <= 0)
                    {
                        value = 30;
                    }

                    BGSettingsEditor.Model.FieldsCount = value;
                    BGSettingsEditor.FireChange();
                }
            };
            // Rows are built in three steps: all fields from the meta, then the name filter, then
            // the current page.
            Provider = () =>
            {
                List<BGField> allFields = meta.FindFields(fieldsForView);
                //filter
                allFields = Filter(allFields);
                //page
                return pager.Filter(allFields);
            };
            // Runs the provider once while building the table, before any column is added.
            Provider();


            Add(new ColumnFieldIdWithMenu(meta, isView){GetWidth=() =>BGSettingsEditor.Model.ColumnWidthFieldId, SetWidth= value =>
            {
                BGSettingsEditor.Model.ColumnWidthFieldId = value;
                BGSettingsEditor.FireChange();
            }});

            // Selection check-box column; drawing and toggling are left to the shared selection
            // object.
            Add(new Column(va.apa.s()){Gui = (field, context) =>
            {
                selection.ColumnGui(field, context, false);
            }, GetWidth = ()=>BGEditorUtility.MinRowHeight});

            // Read-only index column whose width fits the largest index: with 120 fields the last
            // index 119 has 3 digits, giving 30, or MinRowHeight if that is larger.
            Add(new ColumnInt(va.apa.U(), field => field.Meta.GetFieldIndex(field.Id)){IsServiceColumn = true, Tooltip = ()=>va.apa.Iq(), GetWidth = ()=>Mathf.Max(BGEditorUtility.MinRowHeight, (meta.CountFields - 1).ToString().Length * 10)});

            Add(new ColumnFieldName());

            Add(new ColumnBool(va.apa.DH(), field => field.System){GetWidth = ()=>BGSettingsEditor.Model.ColumnWidthFieldIsSystem, SetWidth = value =>
            {
                BGSettingsEditor.Model.ColumnWidthFieldIsSystem = value;
                BGSettingsEditor.FireChange();
            }, Tooltip = ()=>va.apa.ku()});

            // Shows the effective ReadonlyFinal but writes UserDefinedReadonly; disabled when the
            // field's ReadOnly is set or the whole table is user-defined readonly, since the value
            // is then fixed.
            Add(new ColumnBool(va.apa.Dh(), field => field.ReadonlyFinal, (field, value) =>
            {
                field.UserDefinedReadonly = value;
            }){GetWidth = ()=>BGSettingsEditor.Model.ColumnWidthFieldReadonly, SetWidth = value =>
            {
                BGSettingsEditor.Model.ColumnWidthFieldReadonly = value;
                BGSettingsEditor.FireChange();
            }, Tooltip = ()=>va.apa.kV(), IsDisabled = field => field.ReadOnly || field.Meta.UserDefinedReadonly}  //after we changed it to final, disable manual change
            );

            // Required can be set only for non-system fields whose value type is a class; value
            // types are disabled.
            Add(new ColumnBool(va.apa.DI(), field => field.Required, (field, value) =>
            {
                field.Required = value;
            }){GetWidth = ()=>BGSettingsEditor.Model.ColumnWidthFieldRequired, SetWidth = value =>
            {
                BGSettingsEditor.Model.ColumnWidthFieldRequired = value;
                BGSettingsEditor.FireChange();
            }, Tooltip = ()=>va.apa.kv(), IsDisabled = field => field.System || !field.ValueType.IsClass});

            // Name-field toggle: which string field supplies entity names is stored per table in
            // the editor settings model.
            Add(new Column(va.apa.Di()){Gui = (field, context)=>
            {
                BGId nameFieldId = BGSettingsEditor.Model.GetNameFieldId(meta.Id);
                // The saved id is used only when it is set, exists in this table and is a string
                // field; otherwise the built-in rule BGFieldEntityName.IsName decides.
                bool isName = nameFieldId.IsEmpty || !meta.HasField(nameFieldId) || meta.GetField(nameFieldId, true).ValueType != StringType
                    ? BGFieldEntityName.IsName(field)
                    : field.Id == nameFieldId;
                // The last column uses a style without the left border variant, the same rule used
                // by the cell styles below.
                GUIStyle style = context.ColumnIndex == context.ColumnsCount - 1 ? BGStyle.CellToggle : BGStyle.CellToggleLB;
                bool newIsName = EditorGUI.Toggle(GUILayoutUtility.GetRect(context.Width, BGEditorUtility.MinRowHeight, style, GUILayout.Width(context.Width)), isName, style);
                if (isName != newIsName)
                {
                    // Turning the toggle off, or turning it on for the built-in name field, stores
                    // an empty id so the built-in rule applies again; turning it on for another
                    // field stores that field's id.
                    BGSettingsEditor.Model.SetNameFieldId(meta.Id, !newIsName || BGFieldEntityName.IsName(field) ? BGId.Empty : field.Id);
                }
            }, GetWidth = ()=>BGSettingsEditor.Model.ColumnWidthFieldIsName, SetWidth = value =>
                {
                    BGSettingsEditor.Model.ColumnWidthFieldIsName = value;
                    BGSettingsEditor.FireChange();
                }, Tooltip = ()=>va.apa.kW(), IsDisabled = field => field.ValueType != StringType});

            // Read-only type column: a fixed label for entity-name fields, otherwise DisplayName,
            // plus a suffix for replacement fields; the tooltip carries the full type name.
            Add(new Column(va.apa.DJ()){Gui = (field, context) =>
            {
                using (BGUsingEditor.DisableGUI(true))
                {
                    GUILayout.Label(new GUIContent((field is BGFieldEntityNameContract ? va.apa.kw() : field.DisplayName) + ( field is BGFieldReplacementI ? va.apa.kX() : va.apa.K()), va.apa.kx()+ field.GetType().FullName), BGStyle.CellLB, context.Options);
                }
            }, GetWidth = ()=>BGSettingsEditor.Model.ColumnWidthFieldType, SetWidth = value =>
            {
                BGSettingsEditor.Model.ColumnWidthFieldType = value;
                BGSettingsEditor.FireChange();
            }, Tooltip = ()=> va.apa.kY()});

            // Comment column: the button shows the comment and opens a popup whose text area
            // writes to field.Comment on every redraw, so edits apply as they are typed.
            Add(new ColumnWithButton(va.apa.Dj(), () => BGStyle.CellButtonLB, field => field.Comment, field =>
                {
                    BGPopup.Popup(va.apa.ky(), 500, 300,
                        delegate
                        {
                            field.Comment =
                                EditorGUILayout.TextArea(field.Comment, new GUIStyle(BGStyle.Editor_textArea)
                                {
                                    stretchHeight = true,
                                    stretchWidth = true
                                });
                        });
                }){GetWidth = ()=>BGSettingsEditor.Model.ColumnWidthFieldComment, SetWidth = value =>
                {
                    BGSettingsEditor.Model.ColumnWidthFieldComment = value;
                    BGSettingsEditor.FireChange();
                }, Tooltip = ()=>va.apa.kZ()}); //tooltips

            // Default value column, edited through the field's DefaultValue string.
            Add(new ColumnString(va.apa.DK(), field => field.DefaultValue, (field, value) =>
            {
                field.DefaultValue = value;
            }){GetWidth = ()=>BGSettingsEditor.Model.ColumnWidthFieldDefault, SetWidth = value =>
            {
                BGSettingsEditor.Model.ColumnWidthFieldDefault = value;
                BGSettingsEditor.FireChange();
            }, Tooltip = ()=>va.apa.kz()}); //default value

            // Read-only addon column; no setter is given.
            Add(new ColumnString(va.apa.Dk(), field => field.Addon){GetWidth = ()=>BGSettingsEditor.Model.ColumnWidthFieldAddon, SetWidth = value =>
            {
                BGSettingsEditor.Model.ColumnWidthFieldAddon = value;
                BGSettingsEditor.FireChange();
            }, Tooltip = ()=>va.apa.LA()}); //addons

            // Settings column: a summary text from the field's manager, and a settings button when
            // the manager returns an edit action.
            Add(new Column(va.apa.DL()){Gui = (field, context) =>
            {
                fieldChooser.WithManager(field.GetType(), manager =>
                {
                    string settings = manager.SettingsToString(field);
                    // The formatter and custom editor names are appended after the manager's text;
                    // a null text is first replaced with a base string so the concatenation starts
                    // from a value.
                    if (field.CustomStringFormatSupported)
                    {
                        settings = settings ?? va.apa.K();
                        settings = settings + va.apa.Lb() + field.CustomStringFormatterTypeAsString;
                    }

                    if (field.CustomEditorTypeAsString != null)
                    {
                        settings = settings ?? va.apa.K();
                        settings = settings + va.apa.LC() + field.CustomEditorTypeAsString;
                    }

                    // The button exists only when the manager returns an edit action.
                    Action<BGField> editSettings = manager.GetEditSettings();
                    float width = context.Width;
                    try
                    {
                        if (editSettings != null)
                        {
                            bool enabled = GUI.enabled;
                            // System fields get a disabled button, except locale fields; the
                            // previous GUI.enabled is restored after drawing it.
                            GUI.enabled = !field.System || BGLocalizationUglyHacks.IsLocaleField(field);
                            // The cell is narrowed to a square of the row height for the button,
                            // then set to the remaining width for the label; e.g. width 200 and
                            // height 18 give an 18 button and a 182 label.
                            context.Set(context.Height, context.Height);
                            bool pressed = GUILayout.Button(va.apa.K(), BGStyle.Settings, context.Options);
                            GUI.enabled = enabled;
                            context.Set(width - context.Height, context.Height);
                            if (pressed)
                            {
                                editSettings(field);
                            }
                        }

                        GUIStyle style = context.ColumnIndex == context.ColumnsCount - 1 ? BGStyle.Cell : BGStyle.CellLB;
                        using (BGUsingEditor.DisableGUI(true))
                        {
                            GUILayout.Label(new GUIContent(settings, settings), style, context.Options);
                        }
                    }
                    finally
                    {
                        // Restores the full width in finally, so the cell ends at its full width
                        // even when drawing throws.
                        context.Set(width, context.Height);
                    }
                }, null);
            }, GetWidth = ()=>BGSettingsEditor.Model.ColumnWidthFieldSettings, SetWidth = value =>
            {
                BGSettingsEditor.Model.ColumnWidthFieldSettings = value;
                BGSettingsEditor.FireChange();
            }, Tooltip = ()=> va.apa.La()}); //settings

            // Delete column: asks for confirmation, then deletes the field; disabled for system
            // fields and fields with an addon.
            Add(new ColumnWithButton(va.apa.u(), () => BGStyle.ButtonDelete,field => va.apa.K(), field =>
                {
                    BGEditorUtility.Confirm(BGUtil.Format(va.apa.LB(), field.Name), () =>
                    {
                        field.Delete();
                        // The hot control is reset before throwing so no control stays active
                        // across the rebuilt table.
                        BGEditorUtility.ResetHotControl();
                        // Throwing MetaStructureChanged ends the rest of the current GUI pass,
                        // which was drawn from a row list that still held the deleted field.
                        throw new BGMetaManagerA.MetaStructureChanged();
                    });
                }){IsServiceColumn = true, GetWidth = ()=>BGEditorUtility.MinRowHeight, IsDisabled = IsSystemNestedForBG, Tooltip = ()=>va.apa.ap()});


            // The table's add action opens the new-field window for this table.
            OnAdd = () => BGNewFieldManager.Open(meta);
        }

        /// <summary>
        /// Returns the same list when the filter is empty, otherwise a new list of fields whose
        /// name contains the filter.
        /// </summary>
        internal List<BGField> Filter(List<BGField> fields)
        {
            if (!string.IsNullOrEmpty(filter))
            {
                fields = fields.Where(MatchesFilter).ToList();
            }

            return fields;
        }

        private static readonly System.Type StringType = typeof(string);

        /// <summary>
        /// Substring match ignoring case: filter "pos" matches names such as "Position" and "spos".
        /// </summary>
        private bool MatchesFilter(BGField field)
        {
            return field.Name.IndexOf(filter, StringComparison.OrdinalIgnoreCase) != -1;
        }


        /// <summary>
        /// A pending recalculation is handled only during a Repaint event: the flag is cleared
        /// first, then MetaStructureChanged is thrown instead of drawing the table.
        /// </summary>
        public override void Gui()
        {
            //after manager reorder we need to recalculate visible fields
            if (lazyPageRecalculation && BGEditorUtility.EventIsRepaint)
            {
                lazyPageRecalculation = false;
                throw new BGMetaManagerA.MetaStructureChanged();
            }

            base.Gui();
        }

        /// <summary>
        /// Matches a system field with no addon that is a single relation and is the owner relation
        /// of a nested table; the name column stays enabled for this field.
        /// </summary>
        private static bool IsReplacementNonEditable(BGField f)
        {
            return f.System && string.IsNullOrEmpty(f.Addon) && f is BGFieldRelationSingleContract && f.Meta is BGMetaNestedContract meta && meta.OwnerRelationId == f.Id;
        }

        /// <summary>
        /// Called for each cell after it is drawn; lets the selection object handle the row for
        /// that field.
        /// </summary>
        protected override void PostProcess(Column column, BGField field)
        {
            selection.PostProcessColumn(field);
        }

        /// <summary>
        /// Header row holding the name filter (60 wide), the selection controls and the pager, with
        /// a flexible space after them.
        /// </summary>
        protected override void AdditionalHeader()
        {
            BGEditorUtility.Horizontal(new GUIStyle(BGStyle.TableBack){padding = new RectOffset(0,0,1,1)}, () =>
            {
                BGEditorUtility.SimpleFilter(ref filter, 60);

                GUILayout.Space(4);

                selection.Gui();

                GUILayout.Space(4);

                pager.Gui();
                GUILayout.FlexibleSpace();
            });
        }

        /// <summary>
        /// A field counts as system here when it is marked System or has any addon text.
        /// </summary>
        private static bool IsSystemNestedForBG(BGField f)
        {
            return f.System || !String.IsNullOrEmpty(f.Addon);
        }

        /// <summary>
        /// Carries the filter text and current page over from another instance of this table; a
        /// null source changes nothing.
        /// </summary>
        internal void CopyStateFrom(BGTableMetaFields f)
        {
            if (f == null)
            {
                return;
            }

            filter = f.filter;
            pager.Page = f.pager.Page;
        }
    }
}
