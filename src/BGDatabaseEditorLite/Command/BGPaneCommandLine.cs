/*
 * Editor settings pane where the user types or loads a command script, runs it through
 * BGCommandLine and reads back its output. Gui draws a warning box and then a row split into a
 * stretching left column, with the script and result text areas, and a fixed 100-pixel right
 * column of buttons. Run gathers the output and stores it with an error flag through SetResult,
 * and the Results row shows that flag.
 */
using System;
using System.IO;
using UnityEditor;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
    public class BGPaneCommandLine : BGSettingsViewA
    {
        private string command;
        private string resultText;
        private bool resultError;
        public override int Order => 100;


        public override string Name =>BGCLMessages.cmdLine();

        #region GUI

        public override void Gui()
        {
            BGEditorUtility.HelpBox(BGCommandExportMessages.InfoAboutBGCL(),MessageType.Warning);
            BGEditorUtility.Horizontal(Top);
        }

        private void Run(string cmd)
        {
            // This local shadows the field, so output collects here and reaches the field only
            // through SetResult.
            var resultText = BGUtil.strEmpty;
            try
            {
                // Each line the command reports is appended with a trailing newline.
                BGCommandLine.Run(cmd, p=>resultText += p + Environment.NewLine);
                SetResult(resultText);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                // Output produced before the failure is kept, and the exception message is
                // appended after it.
                resultText += BGCLMessages.commandResult() + e.Message;
                SetResult(resultText, true);
            }
            // Ends the current IMGUI event pass at once by throwing Unity's ExitGUI exception,
            // after the result has been stored.
            GUIUtility.ExitGUI();
        }

        private void SetResult(string resultText, bool error = false)
        {
            resultError = error;
            this.resultText = resultText;
        }
        #endregion

        private void Top()
        {
            BGEditorUtility.Vertical(TopLeft, GUILayout.ExpandWidth(true), GUILayout.ExpandHeight(true));
            BGEditorUtility.Vertical(TopRight, GUILayout.Width(100));
        }


        private void TopLeft()
        {
            BGEditorUtility.Label(BGCLMessages.enterOrLoad());
            command = EditorGUILayout.TextArea(command, BGStyle.Editor_textArea, GUILayout.ExpandWidth(true), GUILayout.ExpandHeight(true));
            BGEditorUtility.Horizontal(Results);
            EditorGUILayout.TextArea(resultText, BGStyle.Editor_textArea, GUILayout.ExpandWidth(true), GUILayout.Height(80));
        }

        private void Results()
        {
            // Rich text is enabled so the markup in the combined status label renders instead of
            // showing as raw text.
            GUILayout.Label(BGCLMessages.command() + (resultError ? BGCLMessages.error() : BGCLMessages.success()) + BGUtil.strCloseTag,
                new GUIStyle(EditorStyles.label) {richText = true});
            // The clear button shows only while there is result text, and clearing also resets the
            // error flag to false.
            if (!string.IsNullOrEmpty(resultText) && GUILayout.Button(BGBasicUi.clearButtonText(), EditorStyles.miniButton, GUILayout.Width(80)))
                SetResult(BGUtil.strEmpty);
            GUILayout.FlexibleSpace();
        }
        
        private void TopRight()
        {
	        //Run button
            if (BGEditorUtility.Button(new GUIContent(BGCLMessages.runButton(),BGCLMessages.runHelp()), 100)) Run(command);
	        //Load file button
            if (BGEditorUtility.Button(new GUIContent(BGBasicUi.loadFileButtonText(),BGCLMessages.loadHelp()), 100))
                BGEditorUtility.OpenFile(BGCLMessagesExt.loadFileTitle(),null,null ,selected =>
		
                {
                    BGEditorUtility.ExitIf(!File.Exists(selected), BGBasicUiMessages.loadResultError(),selected);
                    // The script area shows a load comment with the file path rather than the file
                    // contents, which are run directly.
                    command = BGCLMessages.loadComment() + selected;
                    Run(File.ReadAllText(selected));
                });

			 //link button
            if (BGEditorUtility.Button(new GUIContent(BGCLMessages.linkButton(),BGCLMessages.linkHelp()), 100))
                Application.OpenURL(BGCLMessages.docsUrl());

        }


    }
    
}
