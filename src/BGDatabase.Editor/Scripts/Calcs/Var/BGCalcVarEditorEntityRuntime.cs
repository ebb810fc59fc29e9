/*
 * Edits a calc variable whose type code carries a target meta. The cell button shows the current
 * entity's name and opens that meta's object chooser, and a missing meta shows a warning label
 * instead. When a new variable is created, the nested add handler lets the user pick a meta by
 * name from a popup. Create then builds the variable with a type code bound to that meta.
 */
using UnityEditor;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>
    /// Represents a general reference runtime edit control.
    /// </summary>
    public class BGCalcVarEditorEntityRuntime : BGCalcVarEditorA
    {
        public override int TypeCode => 8;

        /// <summary>
        /// Each read builds a fresh handler, so the meta list and the popup choice do not carry
        /// over between reads.
        /// </summary>
        public override VarAddHandlerI VarAddHandler => new VarAddHandlerImpl();

        /// <summary>
        /// Displays an edit field for an item.
        /// </summary>
        /// <param name="variable">A calc var that should be presented</param>
        /// <param name="ctx">context</param>
        public override void Edit(BGCalcVar variable, BGFieldViewContext ctx)
        {
            var name = BGEditorI18N.BGNotSet;
            // The meta comes from the variable's type code, not its value, so it is known even
            // while no entity is set.
            var meta = ((BGCalcTypeCodeEntityRuntime) variable.TypeCode).Meta;

            if (meta == null)
            {
                GUILayout.Label(BGEditorI18N.BGMetaMissed, BGStyle.CellLB, ctx.Options);
                return;
            }

            if (variable.Value != null) name = BGEditorUtility.GetEntityName((BGEntity) variable.Value);

            if (!GUILayout.Button(name, BGStyle.CellButton, ctx.Options)) return;

            BGMetaManagerA.GetManager(meta.GetType()).ChoseObject(meta, entity => variable.Value = entity);
        }


        /// <summary>
        /// Gui collects the user's meta choice and Create consumes it, so Gui must run before
        /// Create.
        /// </summary>
        private class VarAddHandlerImpl : VarAddHandlerI
        {
            private string[] metaNames;
            private int popupIndex;

            public VarAddHandlerImpl()
            {
                // The name list is snapshotted at construction with the not-set entry at index 0,
                // so index 0 means nothing chosen; for metas A and B the list is not-set, A, B and
                // index 2 picks B.
                var list = BGRepo.I.FindMetas<BGMetaEntity>().ConvertAll(m => m.Name);
                list.Insert(0, BGEditorI18N.BGNotSet);

                metaNames = list.ToArray();
            }

            public void Gui()
            {
                BGEditorUtility.Horizontal(() =>
                {
                    GUILayout.Label(BGEditorI18N.BGMetaChooseEntity, BGStyle.Editor_label);
                    popupIndex = EditorGUILayout.Popup(popupIndex, metaNames, BGStyle.Editor_MiniPopup);
                });
            }

            public void Create(BGCalcGraph graph, string newName)
            {
                if (popupIndex == 0)
                    throw new System.Exception(BGEditorI18N.BGMetaNotSelected);


                // The meta is looked up again by name because it may no longer exist after the
                // list was built.
                var mw = BGRepo.I.GetMeta(metaNames[popupIndex]);

                if (mw == null)
                    throw new System.Exception(BGEditorI18N.BGMetaMissed);

                // Errors from creation itself go through CatchException, unlike the checks above,
                // which throw to the caller.
                BGEditorUtility.CatchException(() => BGCalcVar.Create(graph, newName, new BGCalcTypeCodeEntityRuntime(mw)));
            }
        }
    }
}
