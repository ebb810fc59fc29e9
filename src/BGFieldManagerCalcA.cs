/*
 * Draws the table cell and the popups for calculated fields whose value type is T, so a user can
 * view the computed value, give one entity its own formula or its own variable values, and edit
 * the field-wide formula. Edit computes the value for the cell button and, on click, opens a popup
 * whose variables table comes from GetVars. EditSettings does the same for the field-wide graph.
 * Per-entity state lives in the field's stored value at the entity's index: a stored value with a
 * graph replaces the formula, and one without a graph holds only overridden variables. The popup
 * rebuilds its table when that state changes under it, signalled by the nested exception type.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEditor;
using UnityEngine;
using Object = UnityEngine.Object;

namespace BansheeGz.BGDatabase.Editor
{
    [Obfuscation(Exclude = false, ApplyToMembers = true)]
    public abstract class BGFieldManagerCalcA<T> : BGFieldManagerA
    {
        /// <summary>
        /// Graph kind handed to the calc window; subclasses override it, as the action manager
        /// does.
        /// </summary>
        protected virtual BGCalcGraphTypeEnum ContextType => BGCalcGraphTypeEnum.Normal;
        public override bool CanReceiveKeyboardFocus => false;

        #region binding

        private static bool bindingAllowed;

        #endregion

        #region Public methods

        /// <summary>
        /// Runs on every GUI event for the cell, so the value is recomputed each time, and only a
        /// click on the button opens the parameters popup.
        /// </summary>
        public override void Edit(BGEntityViewContext context, BGField field, BGEntity entity, BGFieldViewContext fieldContext)
        {
            //get values
            var fieldCalc = ((BGFieldCalcA<T>) field);
            // Per-entity stored value, or null when nothing is stored for this entity.
            BGFieldCalcValue data = fieldCalc.GetStoredValue(entity.Index);
            string text;
            var helpText = text = "";
            T calculatedValue = default;
            GUIStyle style;
            try
            {
                // Evaluating the formula can throw; the catch turns the exception into the cell
                // text, a tooltip and an invalid style instead of breaking the row.
                calculatedValue = fieldCalc[entity.Id];
                helpText = text = GetValueText(fieldCalc, calculatedValue);
                style = BGFieldManagerWithButtonA.GetButtonStyle(fieldContext.Last, data != null);
            }
            catch (Exception e)
            {
                var innerMessage = e.Data[BGConsts.EXCEPTION_INNER_MESSAGE] as string;
                text = e.Message;
                // Example: with no inner message in e.Data the tooltip is "Error: " followed by
                // e.Message, while the cell itself shows only e.Message.
                helpText = "Error: " + (innerMessage == null ? "" : " Inner Exception Message: '" + innerMessage + "'.") + e.Message;
                style = fieldContext.Last ? BGStyle.CellButtonInvalid : BGStyle.CellButtonInvalidLB;
            }

            //create button
            if (!GUILayout.Button(new GUIContent(text, helpText), style, fieldContext.Options)) return;

            //show popup
            context.SetLastEditRequestEntityId(entity.Id, field.Id);
            BGEditorUtility.ResetKeyboardControl();

            // Built once per click and captured by the popup closure; the branches below reassign
            // it so later frames draw a table that matches the new stored state.
            BGCalcVariablesTable vars = GetVars(entity, fieldCalc);
            BGPopup.Popup("Calculation parameteres", 340, 240, popup =>
            {
                // calculatedValue is the one computed before the click, so this tab does not
                // refresh while the popup stays open.
                BGEditorUtility.TabPanel("Variables", () => ShowValue(calculatedValue));

                const float space = 4;
                GUILayout.Space(space);

                BGEditorUtility.TabPanel("Formulas", () => BGEditorUtility.Horizontal(() =>
                {
                    // The entity has its own graph: offer to open it in the calc window and to
                    // revert to the field-wide formula.
                    if (data?.Graph != null)
                    {
                        if (BGEditorUtility.Button("Content " + data.Graph.UnitsCount + " units", 0))
                        {
                            popup.Close();
                            // GetGraph is passed instead of the graph itself, so each call yields
                            // the currently stored graph, or null once the field is deleted.
                            BGCalcWindow.OpenWindow(new BGCalcGraphViewContext(GetGraph, fieldCalc.ResultCode, ContextType), null);
                        }
                    }

                    if (data?.Graph != null)
                    {
                        if (BGEditorUtility.Button("Revert", 50))
                        {
                            // Clearing drops the whole stored value, including any overridden
                            // variables, and data becomes null so later frames of this closure
                            // take the other branches.
                            fieldCalc.ClearValue(entity.Index);
                            data = null;
                            vars = GetVars(entity, fieldCalc);
                            // ExitGUI aborts the rest of this GUI pass, so nothing below draws
                            // with the stale table; the next event draws with the new one.
                            GUIUtility.ExitGUI();
                        }
                    }
                    //no custom formula and custom formula requested
                    else if (fieldCalc.Graph != null)
                    {
                        BGEditorUtility.Label("Custom formula");
                        if (BGEditorUtility.Button("Create", 50))
                        {
                            // A fresh graph built from the result type replaces any stored value,
                            // so earlier variable overrides are dropped.
                            data = new BGFieldCalcValue(field, entity) {Graph = BGCalcGraph.NewGraph(fieldCalc.ResultCode)};
                            //put data
                            fieldCalc.SetStoredValue(entity.Index, data);
                            vars = GetVars(entity, fieldCalc);
                            GUIUtility.ExitGUI();
                        }
                    }
                    //no custom formula and custom formula is not requested
                    else
                    {
                        // No field-wide formula; the button still lets the entity get a graph of
                        // its own.
                        BGEditorUtility.Label("Not configurable");
                        if (BGEditorUtility.Button("Create", 50))
                        {
                            data = new BGFieldCalcValue(field, entity) {Graph = BGCalcGraph.NewGraph(fieldCalc.ResultCode)};
                            //put data
                            fieldCalc.SetStoredValue(entity.Index, data);
                            vars = GetVars(entity, fieldCalc);
                            GUIUtility.ExitGUI();
                        }
                    }

                    GUILayout.FlexibleSpace();
                }));

                // The Value column throws the nested InvalidOperationException when the stored
                // state no longer matches how the table was built; the catch rebuilds the table
                // and restarts the GUI pass.
                try
                {
                    vars?.Gui();
                }
                catch (InvalidOperationException)
                {
                    vars = GetVars(entity, fieldCalc);
                    GUIUtility.ExitGUI();
                }


                #region local function

                BGCalcGraph GetGraph() => fieldCalc.IsDeleted ? null : fieldCalc.GetStoredValue(entity.Index).Graph;

                #endregion
            }, null, null, null);
        }

        //shows read only value
        protected virtual void ShowValue(T value)
        {
        }

        //how is value going to be displayed
        protected virtual string GetValueText(BGFieldCalcA<T> field, T calculatedValue) => calculatedValue == null ? "Empty Value" : calculatedValue.ToString();

        /// <summary>
        /// The summary depends only on whether a field-wide graph exists.
        /// </summary>
        public override string SettingsToString(BGField field) => ((BGFieldCalcA<T>) field).Graph == null ? "No calculation" : "Formulas exist";

        public override Action<BGField> GetEditSettings() => EditSettings;

        /// <summary>
        /// Settings edit in the field settings - do not even use if not necessary!
        /// </summary>
        protected virtual void BeforeSettings(BGFieldCalcA<T> field)
        {
        }

        #endregion

        #region local methods

        /// <summary>
        /// Settings popup for the field-wide formula: create, revert, open or reload the graph,
        /// then edit its variables through a table bound straight to the graph.
        /// </summary>
        private void EditSettings(BGField field)
        {
            var fieldCalc = (BGFieldCalcA<T>) field;
            var vars = GetVars(fieldCalc);
            BGPopup2.Popup("Calculation settings", 300, 200, popup =>
            {
                // Called first on every frame so subclass controls, such as the date format, sit
                // above the formula row.
                BeforeSettings(fieldCalc);
                BGEditorUtility.Horizontal(() =>
                {
                    if (fieldCalc.Graph != null && BGEditorUtility.Button("Revert", 50))
                        BGEditorUtility.Confirm("Remove the formula?", () => fieldCalc.Graph = null);

                    BGEditorUtility.Label("Formulas");
                    if (BGEditorUtility.Button(fieldCalc.Graph == null ? "Create" : "Content " + fieldCalc.Graph.UnitsCount + " units", 0))
                    {
                        if (fieldCalc.Graph == null)
                        {
                            // vars is rebuilt here because GetVars returns null while there is no
                            // graph.
                            fieldCalc.Graph = BGCalcGraph.NewGraph(fieldCalc.ResultCode);
                            vars = GetVars(fieldCalc);
                        }

                        popup.Close();
                        BGCalcWindow.OpenWindow(new BGCalcGraphViewContext(GetGraph, fieldCalc.ResultCode, ContextType), null);
                    }

                    if (fieldCalc.Graph != null && BGEditorUtility.Button(new GUIContent("Reload", "Rebuild the formula from its serialized content"), 60))
                    {
                        // Serializes the graph first, then clears it and reads the same bytes back
                        // into the same instance.
                        var bytes = fieldCalc.Graph.ToBytes();
                        fieldCalc.Graph.Clear();
                        fieldCalc.Graph.FromBytes(new ArraySegment<byte>(bytes));
                    }
                });
                vars?.Gui();

                #region local function

                BGCalcGraph GetGraph() => fieldCalc.IsDeleted ? null : fieldCalc.Graph;

                #endregion
            }, null, null, null);
        }

        /// <summary>
        /// Field-wide table bound directly to the graph's variables, or null when there is no
        /// formula.
        /// </summary>
        private static BGCalcVariablesTable GetVars(BGFieldCalcA<T> field)
        {
            BGCalcGraph graph = field.Graph;
            return graph == null ? null : new BGCalcVariablesTable(graph);
        }

        /// <summary>
        /// Per-entity table. Returns null when the entity has its own graph, since no field-wide
        /// variables apply then; otherwise it shows copies of the formula's public variables with
        /// the entity's overrides applied, plus a revert column.
        /// </summary>
        private static BGCalcVariablesTable GetVars(BGEntity entity, BGFieldCalcA<T> field)
        {
            var graph = field.Graph;
            // custom records whether a stored value without a graph existed when the table was
            // built; the Value column checks against it later.
            var custom = false;

            var data = field.GetStoredValue(entity.Index);
            if (data != null)
            {
                if (data.Graph != null) return null; // nothing - full value settings overriden

                //custom - no graph
                custom = true;
            }
            else graph = field.Graph;

            if (graph == null) return null;

            var vars = new BGCalcVariablesTable(graph);

            //per entity encoding
            if (field.Graph != null)
            {
                //initial
                var clone = new OwnerI();
                // Variables are cloned into a private OwnerI container so edits change the copy,
                // not the shared formula; they reach the entity only through OnValueChange.
                field.Graph.GetVars(true).CloneTo(clone);
                // The provider lists only public variables and re-reads the same clone on every
                // call.
                vars.Provider = ()=>clone.GetVars().Variables.Where(f => f.IsPublic).ToList();

                var initial = vars.Provider();

                data = field.GetStoredValue(entity.Index);

                //repaint: reset all custom encoding - we re-create the table
                foreach (var v in initial)
                {
                    var refValue = data?.GetVar(v.Id);
                    // A stored override wins over the formula's value for the initial display.
                    if (refValue != null) v.Value = refValue.Value;
                    v.OnValueChange += OnValueChange;

                    #region local function

                    // Writes each edit into the entity's stored value, first creating and storing
                    // an empty one when none exists.
                    void OnValueChange()
                    {
                        var newDataValue = field.GetStoredValue(entity.Index);
                        if (newDataValue == null) //re-create
                        {
                            newDataValue = new BGFieldCalcValue(field, entity);
                            //put data
                            field.SetStoredValue(entity.Index, newDataValue);
                        }

                        newDataValue.SetVar(v.Id, v.Value);
                    }

                    #endregion
                }

                // Service column with one revert button per variable.
                vars.Add(new BGTableView<BGCalcVar>.Column("Encoding")
                {
                    IsServiceColumn = true,
                    GetWidth = () => BGEditorUtility.MinRowHeight,
                    Gui = (f, _) =>
                    {
                        GUILayout.Label("", BGStyle.Cell, _.Options);
                        var formulaVarEnc = field.Graph.GetVars(true).GetVar(f.Id);
                        var storedValue = field.GetStoredValue(entity.Index);
                        var normal = true;
                        if (storedValue != null)
                        {
                            var refValue = storedValue.GetVar(formulaVarEnc.Id);
                            // The revert button is enabled only when a stored override exists and
                            // differs from the formula's current value; an override equal to it
                            // counts as normal.
                            if (refValue != null && !Equals(refValue.Value, formulaVarEnc.Value)) normal = false;
                        }


                        using (BGUsingEditor.DisableGUI(normal))
                            if (!GUI.Button(GUILayoutUtility.GetLastRect(), "", BGStyle.ButtonRevert))
                                return;

                        //reset
                        f.Value = formulaVarEnc.Value;
                        if (storedValue != null)
                        {
                            storedValue.RemoveVar(f.Id);
                            if (storedValue.IsEmpty) field.ClearValue(entity.Index);
                        }

                        BGEditorUtility.ExitGui();
                    }
                }, -1);
            }


            //setter
            vars.FindColumn(f => string.Equals(f.Name, "Value")).Gui = (f, _) =>
            {
                if (bindingAllowed && BGEditorUtility.EventIsRepaint)
                {
                    bindingAllowed = false;
                    throw new InvalidOperationException();
                }

                // Example: the table is built with custom false, then an edit creates a stored
                // value; on the next draw customValue is non-null while custom is false, so the
                // exception fires and Edit's popup rebuilds the table. A stored value that has
                // gained its own graph also throws.
                var customValue = field.GetStoredValue(entity.Index);
                if (customValue == null)
                {
                    //normal. bind
                    if (custom) throw new InvalidOperationException();

                    // The variable editor is picked by the variable's type code.
                    BGCalcVarEditorA.Get(f.TypeCode.TypeCode).Edit(f, _);
                }
                //custom
                else
                {
                    if (!custom) throw new InvalidOperationException();
                    if (customValue.Graph != null) throw new InvalidOperationException();
                    BGCalcVarEditorA.Get(f.TypeCode.TypeCode).Edit(f, _);
                }
            };

            return vars;
        }

        #endregion

        #region Nested classes

        /// <summary>
        /// Declared inside the class, this name shadows System.InvalidOperationException here, so
        /// the catch in Edit handles only what the Value column throws.
        /// </summary>
        private class InvalidOperationException : Exception
        {
        }

        [Obfuscation(Exclude = false, ApplyToMembers = true)]
        private class OwnerI : BGCalcVarsOwnerI
        {
            private readonly BGCalcVarContainer vars;

            public OwnerI() => vars = new BGCalcVarContainer(this);

            /// <summary>
            /// Returns the single container made in the constructor and ignores createIfMissing.
            /// </summary>
            public BGCalcVarContainer GetVars(bool createIfMissing = false) => vars;

            public void OnVarsChange()
            {
            }
        }

        #endregion
    }
}
