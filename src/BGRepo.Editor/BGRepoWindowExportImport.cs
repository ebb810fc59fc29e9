using BansheeGz.BGDatabase;
using UnityEditor;
#if UNITY_2019_1_OR_NEWER
using UnityEditor.UIElements;
using UnityEngine.UIElements;

#endif
using UnityEngine;
using Object = UnityEngine.Object;

namespace BansheeGz.BGDatabase.Editor
{
    public class BGRepoWindowExportImport
    {
        private const int indexExport = 0;
        private const int indexImport = 1;
        private const int indexCsv = 2;
        private BGButtonEffect effect;

        public void Gui(BGRepoWindow window)
        {
            if (!BGRepo.Ok) return;

            BGSyncModel job = null;
            if (string.IsNullOrEmpty(BGSettingsEditor.Model.PinnedSync)) return;

            var id = BGId.Parse(BGSettingsEditor.Model.PinnedSync);
            if (!id.IsEmpty)
                job = BGSettingsEditor.Model.FindJob(id);

            if (job == null) return;

            // repos with csv
            if (job.JobType == typeof(BGCsvModel).FullName)
            {
                GuiCsv(window, job);
                return;
            }

            // all other
            GuiRemote(window, job);
        }


        private void GuiCsv(BGRepoWindow window, BGSyncModel job)
        {
            if (BGEditorUtility.Button(
                new GUIContent(BGRepoWindow.ExportImport_Label,
                    BGRepoWindow.ExportImport_ImportK + job.Name + BGRepoWindow.ExportImport_ImportL), 44))
                DoImport(window, job, true, true);

            if (effect != null) effect.Process(ref effect, indexCsv, GUILayoutUtility.GetLastRect());
        }

        private void GuiRemote(BGRepoWindow window, BGSyncModel job)
        {
            job.IsExportImportAllowed(out var allowExport, out var allowImport);

            // edit

            if (BGEditorUtility.Button(
                new GUIContent(BGRepoWindow.ExportImport_EditTheStorageLabel,
                    BGRepoWindow.ExportImport_EditTheStorage + job.Name + BGRepoWindow.ExportImport_EditTheStorageDot), 44))
                BGSync.Open(job);


            // export

            if (allowExport)
            {
                if (BGEditorUtility.Button(
                    new GUIContent(BGRepoWindow.ExportImport_Export,
                        BGRepoWindow.ExportImport_Export4 + job.Name + BGRepoWindow.ExportImport_DotM),
                    54))
                    DoImport(window, job, true);


                if (effect != null) effect.Process(ref effect, indexExport, GUILayoutUtility.GetLastRect());
            }


            // import

            if (allowImport)
            {
                if (BGEditorUtility.Button(
                    new GUIContent(BGRepoWindow.ExportImport_Import,
                        BGRepoWindow.ExportImport_Import6 + job.Name + BGRepoWindow.ExportImport_DotM),
                    54))
                    DoImport(window, job, false);

                if (effect != null) effect.Process(ref effect, indexImport, GUILayoutUtility.GetLastRect());
            }
        }


        private void DoImport(BGRepoWindow window, BGSyncModel job, bool export, bool isCsv = false)
        {
            if (!BGEditorPrefs.DisableExportImportConfirmation)
            {
                var message = isCsv
                    ? BGRepoWindow.ExportImport_ImportK + job.Name + BGRepoWindow.ExportImport_CsvConfirm
                    : export
                        ? BGRepoWindow.ExportImport_Export4 + job.Name + BGRepoWindow.ExportImport_WillBeImported
                        : BGRepoWindow.ExportImport_Import6 + job.Name +
                          BGRepoWindow.ExportImport_WillBeImported;

                if (!BGEditorUtility.Confirm(message + BGRepoWindow.ExportImport_TrueU003F)) return;
            }


            BGSync.RunTask(job, export, () =>
            {
                effect?.Dispose();
                effect = new BGButtonEffect(window, isCsv ? indexCsv : export ? indexExport : indexImport);
            });
        }
    }
}
