/*
 * Draws the convert tool's popup: a description, the tool's own controls, then a run button. After
 * a run that does not report failure, it closes the popup and refreshes with the table found again
 * by id.
 */
using UnityEditor;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
    public abstract partial class BGMetaToolConvertA
    {
        protected override void Gui(BGPopup popup, BGMetaEntity meta)
        {
            BGEditorUtility.HelpBox(Description, MessageType.Info);
            Gui(meta);

            BGEditorUtility.Horizontal(() =>
            {
                GUILayout.FlexibleSpace();
                if (!GUILayout.Button(Name, BGStyle.Button)) return;

                // Repo and id are kept before DoRun, so the table can be looked up again
                // afterwards rather than through the meta passed in.
                var repo = meta.Repo;
                var id = meta.Id;
                // When CatchException returns true, the popup stays open and no refresh happens.
                if (BGEditorUtility.CatchException(() => DoRun(meta))) return;
                popup.Close();

                RefreshStructure(repo.GetMeta(id));
            });
        }
    }
}
