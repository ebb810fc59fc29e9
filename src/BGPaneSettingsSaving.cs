/*
 * Builds an editor settings pane that loads editor preferences into local fields, draws them as
 * five tab panels, and writes each edit back to BGEditorPrefs as soon as it happens. The
 * constructor sets up the light/dark theme selector, loads the cached values through
 * ReadCustomSettings, and registers OnGui as the view's drawing callback. Most setters update the
 * local mirror and the preference together, so the next frame draws the new value. A theme switch
 * releases cached icon textures and clears GUI styles by reflection, then stores the new skin and
 * rereads the theme-specific colors.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using BansheeGz.BGDatabase.Editor.Tabs;
using UnityEditor;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>
    /// Exposes a fixed Order of 1 and a category name through BGSettingsViewI. The private fields
    /// below mirror BGEditorPrefs values, so the draw methods pass these locals to the controls
    /// instead of reading preferences again.
    /// </summary>
    public class BGPaneSettingsSaving : BGVerticalPane, BGSettingsViewI
    {
        public int Order => 1;

        public string Name => BGCodeBook.SettingsCategorySaving;

        /// <summary>
        /// The three colors hold the value for the active theme only: the plain preference when
        /// buttons.Current is 0, the DS preference when it is 1.
        /// </summary>
        private Color currentRowColor;
        private Color selectedRowColor;
        private Color assetBackColor;
        private bool verticalTab;
        private bool disableDeleteWarning;
        private bool disableCopyPasteMode;
        private bool caseInsensitiveCheck;
        private bool disableRuntimeWarningsOnSave;
        /// <summary>
        /// Index picked in the OnSubAssets popup, either 0 or 1.
        /// </summary>
        private int subAssets;

        /// <summary>
        /// Theme selector whose Current index (0 light, 1 dark) decides which preference set the
        /// color fields read and write; OnThemeChange runs when it changes.
        /// </summary>
        private BGButtonGroup buttons;
        private bool disableExportImportConfirmation;
        private bool disableNavigationButtons;
        private bool disableRightClickNavigation;
        private bool disableNavigationHistoryWithoutEntity;
        private bool disableEdgeButtonColor;
        private bool savePopupPosition;
        private bool richText;
        private bool doNotSyncActiveTable;
        private bool noBackwardRelationNavigation;
        /// <summary>
        /// Edited field by field in HotkeyEditor and assigned back to BGEditorPrefs.MultiEditor
        /// after each edit.
        /// </summary>
        private BGEditorPrefs.KeyConfig multiEditor;
        private bool showPopupEditorColumn;
        private bool showPopupEditorOnAdd;
        private bool repaintWindowInPlayMode;

        public BGPaneSettingsSaving()
        {
            UseScrollView = true;
            //Gui colors
            buttons = new BGButtonGroup(new[]
            {
                new GUIContent(BGCodeBook.SettingsThemeLight),
                new GUIContent(BGCodeBook.SettingsThemeDark)
            }, new[] {100, 100}, OnThemeChange);
            // Must run after buttons is created, because it sets buttons.Current before choosing
            // which theme colors to load.
            ReadCustomSettings();
            // OnGui becomes the drawing callback for this pane.
            Add(new DefaultView(OnGui));
        }

        /// <summary>
        /// Stores the whole hotkey config in preferences, then resets the multiline string editor's
        /// config so it does not keep the previous settings.
        /// </summary>
        private void OnMultiChange()
        {
            BGEditorPrefs.MultiEditor = multiEditor;
            BGMultilineStringEditor.ResetConfig();
        }


        /// <summary>
        /// Reloads every mirrored setting from preferences and then rebuilds the repo window styles
        /// for the selected skin.
        /// </summary>
        private void ReadCustomSettings()
        {
            // Set first because the three color lines depend on it; with GuiSkin 1, for example,
            // CurrentRowColorDS, SelectedRowColorDS and AssetBackColorDS are loaded.
            buttons.Current = BGEditorPrefs.GuiSkin;
            currentRowColor = buttons.Current == 1 ? BGEditorPrefs.CurrentRowColorDS : BGEditorPrefs.CurrentRowColor;
            selectedRowColor = buttons.Current == 1 ? BGEditorPrefs.SelectedRowColorDS : BGEditorPrefs.SelectedRowColor;
            assetBackColor = buttons.Current == 1 ? BGEditorPrefs.AssetBackColorDS : BGEditorPrefs.AssetBackColor;
            verticalTab = BGEditorPrefs.VerticalTab;
            disableNavigationButtons = BGEditorPrefs.DisableNavigationButtons;
            disableRightClickNavigation = BGEditorPrefs.DisableRightClickNavigation;
            disableNavigationHistoryWithoutEntity = BGEditorPrefs.IgnoreNavigationHistoryWithoutEntity;
            disableDeleteWarning = BGEditorPrefs.DisableDeleteWarning;
            disableCopyPasteMode = BGEditorPrefs.DisableCopyPasteMode;
            caseInsensitiveCheck = BGEditorPrefs.CaseInsensitiveCheck;
            disableRuntimeWarningsOnSave = BGEditorPrefs.DisableRuntimeWarningsOnSave;
            disableExportImportConfirmation = BGEditorPrefs.DisableExportImportConfirmation;
            subAssets = BGEditorPrefs.SubAssets;
            savePopupPosition = BGEditorPrefs.SavePopupPosition;
            richText = BGEditorPrefs.RichText;
            doNotSyncActiveTable = BGEditorPrefs.DoNotSyncActiveTable;
            showPopupEditorColumn = BGEditorPrefs.ShowPopupEditorColumn;
            showPopupEditorOnAdd = BGEditorPrefs.ShowPopupEditorOnAdd;
            noBackwardRelationNavigation = BGEditorPrefs.NoBackwardRelationNavigation;
            multiEditor = BGEditorPrefs.MultiEditor;
            repaintWindowInPlayMode = BGEditorPrefs.RepaintWindowInPlayMode;

            BGRepoWindow.InitStyles();
        }


        /// <summary>
        /// Drops theme-dependent resources: button styles, icon textures, static GUIStyle fields,
        /// and the style caches of several other editor classes.
        /// </summary>
        private void RemoveCustomSettings()
        {
            buttons.ResetStyles();

            var types = new[]
            {
                typeof(BGBinaryResourcesLight),
                typeof(BGBinaryResourcesDark)
            };

            var styleTypes = new[]
            {
                typeof(BGStyleLight),
                typeof(BGStyleDark)
            };

            // Releases the texture of each public static BGEditorIcon field in both the light and
            // dark resource classes; a null field is skipped by the null-conditional call.
            foreach (var type in types)
            {
                foreach (var fieldInfo in type.GetFields(BindingFlags.Static | BindingFlags.Public))
                {
                    if (fieldInfo.FieldType != typeof(BGEditorIcon)) continue;

                    var icon = (BGEditorIcon) fieldInfo.GetValue(null);
                    icon?.ReleaseTexture();
                }
            }

            // Sets every static GUIStyle field of both style classes to null, private ones
            // included, discarding the cached instances.
            foreach (var type in styleTypes)
            {
                foreach (var fieldInfo in type.GetFields(BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Static))
                {
                    if (fieldInfo.FieldType != typeof(GUIStyle)) continue;

                    fieldInfo.SetValue(null, null);
                }
            }


            BGEditorIcon.ResetStyles();
            BGLocalizationEditorUglyHacks.ResetStyles();
            BGDeltaManager.ResetStyles();
            BGRepoWindow.ResetStyles();
        }

        /// <summary>
        /// Draws a label and an On toggle on one row. The action runs only when the toggle's value
        /// differs from current, so frames without a click write nothing. For example, current
        /// false and a click gives result true and action(true).
        /// </summary>
        private void ToggleSetting(string title, string tooltip, bool current, Action<bool> action)
        {
            BGEditorUtility.Horizontal(() =>
            {
                GUILayout.Label(new GUIContent(title, tooltip), BGStyle.Editor_label);
                var result = GUILayout.Toggle(current, BGCodeBook.On, BGStyle.Editor_toggle);
                if (result != current) action(result);
                GUILayout.FlexibleSpace();
            });
        }


        /// <summary>
        /// The title is passed as a function so it is evaluated on each draw and shows the current
        /// theme's name. The change check makes action run only when the picker value actually
        /// changes; the Reset button calls the separate reset callback instead.
        /// </summary>
        private void ColorSetting(Func<string> titleFunc, string tooltip, Color current, Action<Color> action, Action reset)
        {
            BGEditorUtility.Horizontal(() =>
            {
                GUILayout.Label(new GUIContent(titleFunc(), tooltip), BGStyle.Editor_label);
                EditorGUI.BeginChangeCheck();
                var color = EditorGUILayout.ColorField(current, GUILayout.Width(80));
                if (EditorGUI.EndChangeCheck())
                {
                    action(color);
                }

                if (BGEditorUtility.Button(BGCodeBook.Reset, 60))
                {
                    reset();
                }
                GUILayout.FlexibleSpace();
            });
        }

        /// <summary>
        /// The order matters: old resources are released first, then the new skin is saved, and
        /// only then are settings reread. Rereading before saving GuiSkin would load the previous
        /// theme's colors.
        /// </summary>
        private void OnThemeChange()
        {
            RemoveCustomSettings();

            BGEditorPrefs.GuiSkin = buttons.Current;
            ReadCustomSettings();
        }


        /// <summary>
        /// Draws the five tab panels in a fixed order every frame; the repaint tab hosts the popup
        /// editor toggles.
        /// </summary>
        private void OnGui()
        {
            BGEditorUtility.TabPanel(BGCodeBook.SettingsThemeTab, OnThemeGui);
            BGEditorUtility.TabPanel(BGCodeBook.SettingsGeneralTab, OnGeneralGui);
            BGEditorUtility.TabPanel(BGCodeBook.SettingsRepaintTab, OnPopupEditorGui);
            BGEditorUtility.TabPanel(BGCodeBook.SettingsSavingTab, OnSavingGui);
            BGEditorUtility.TabPanel(BGCodeBook.SettingsAutosaveTab, OnAutosaveGui);
        }

        /// <summary>
        /// Enabling row coloring happens at once. Disabling asks for confirmation and does nothing
        /// if the user declines. Exceptions thrown by either branch go through CatchException.
        /// </summary>
        private void OnColoringGui()
        {
            bool enabled = BGColoringSettings.Enabled;

            BGEditorUtility.Label(BGCodeBook.RowColoring, 140);
            //Colorizing
            bool newValue = GUILayout.Toggle(enabled, BGCodeBook.On, BGStyle.Editor_toggle);
            if (newValue != enabled)
            {
                BGEditorUtility.CatchException(() =>
                {
                    if (newValue)
                    {
                        BGColoringSettings.Enable();
                    }
                    else
                    {
                        var confirm = BGEditorUtility.Confirm(BGCodeBook.SettingsColoringDisableCaption);
                        if (confirm)
                        {
                            BGColoringSettings.Disable();
                        }
                    }
                });
            }

            // Uses enabled as read at the start of this frame, so the window button's disabled
            // state follows a toggle change on the next frame.
            using (BGUsingEditor.DisableGUI(!enabled))
            {
                if (BGEditorUtility.Button(BGCodeBook.ColoringWindow))
                {
                    BGColoringWindow.Open();
                }
            }


            GUILayout.FlexibleSpace();
        }

        /// <summary>
        /// Reads and writes BGEditorPrefs directly with no local mirror; each delay field is greyed
        /// out while its matching autosave toggle is off.
        /// </summary>
        private void OnAutosaveGui()
        {
            BGEditorUtility.HelpBox(BGCodeBook.SettingsAutosaveWarning, MessageType.Warning);
            BGEditorUtility.Toggle(BGCodeBook.SettingsRepoAutosave, BGEditorPrefs.RepoAutosave, value => BGEditorPrefs.RepoAutosave = value);
            using (BGUsingEditor.DisableGUI(!BGEditorPrefs.RepoAutosave))
            {
                BGEditorUtility.FloatField(BGCodeBook.SettingsRepoAutosaveDelay, BGEditorPrefs.RepoAutosaveDelay, value => BGEditorPrefs.RepoAutosaveDelay = value);
            }

            BGEditorUtility.Toggle(BGCodeBook.SettingsSettingsAutosave, BGEditorPrefs.SettingsAutosave, value => BGEditorPrefs.SettingsAutosave = value);
            using (BGUsingEditor.DisableGUI(!BGEditorPrefs.SettingsAutosave))
            {
                BGEditorUtility.FloatField(BGCodeBook.SettingsSettingsAutosaveDelay, BGEditorPrefs.SettingsAutosaveDelay, value => BGEditorPrefs.SettingsAutosaveDelay = value);
            }
        }


        private void OnThemeGui()
        {
            BGEditorUtility.Horizontal(() =>
            {
                BGEditorUtility.Label(BGCodeBook.SettingsThemeTab);
                buttons.Gui(-1);
                GUILayout.FlexibleSpace();
            });

            // The title is HighlightColor, then the theme name, then SettingsThemeDefault; with
            // the dark theme selected it shows SettingsThemeDark in the middle.
            ColorSetting(() => BGCodeBook.HighlightColor + (buttons.Current == 1 ? BGCodeBook.SettingsThemeDark : BGCodeBook.SettingsThemeLight) + BGCodeBook.SettingsThemeDefault, BGCodeBook.SettingsThemeHSelectedCurrentTip,
                currentRowColor, value =>
                {
                    currentRowColor = value;
                    // Writes to the light preference for index 0 and the DS preference for index
                    // 1; any other index throws ArgumentOutOfRangeException.
                    switch (buttons.Current)
                    {
                        case 0:
                            BGEditorPrefs.CurrentRowColor = value;
                            break;
                        case 1:
                            BGEditorPrefs.CurrentRowColorDS = value;
                            break;

                        default:
                            throw new ArgumentOutOfRangeException();
                    }
                }, () =>
                {
                    // Reset takes the value returned by the preference reset method, so the local
                    // field shows the restored default right away.
                    switch (buttons.Current)
                    {
                        case 0:
                            currentRowColor = BGEditorPrefs.ResetHighlightColor();
                            break;
                        case 1:
                            currentRowColor = BGEditorPrefs.ResetHighlightColorDS();
                            break;

                        default:
                            throw new ArgumentOutOfRangeException();
                    }
                });

            ColorSetting(() => BGCodeBook.SelectedColor + (buttons.Current == 1 ? BGCodeBook.SettingsThemeDark : BGCodeBook.SettingsThemeLight) + BGCodeBook.SettingsThemeDefault, BGCodeBook.SettingsThemeSelectedCurrentTip,
                selectedRowColor, value =>
                {
                    selectedRowColor = value;
                    switch (buttons.Current)
                    {
                        case 0:
                            BGEditorPrefs.SelectedRowColor = value;
                            break;
                        case 1:
                            BGEditorPrefs.SelectedRowColorDS = value;
                            break;

                        default:
                            throw new ArgumentOutOfRangeException();
                    }
                }, () =>
                {
                    switch (buttons.Current)
                    {
                        case 0:
                            selectedRowColor = BGEditorPrefs.ResetSelectedColor();
                            break;
                        case 1:
                            selectedRowColor = BGEditorPrefs.ResetSelectedColorDS();
                            break;

                        default:
                            throw new ArgumentOutOfRangeException();
                    }
                });


            ColorSetting(() => BGCodeBook.SettingsThemeDeltaColor + (buttons.Current == 1 ? BGCodeBook.SettingsThemeDark : BGCodeBook.SettingsThemeLight) + BGCodeBook.SettingsThemeDefault, BGCodeBook.SettingsThemeAssetColorCurrentTip,
                assetBackColor, value =>
                {
                    assetBackColor = value;
                    switch (buttons.Current)
                    {
                        case 0:
                            BGEditorPrefs.AssetBackColor = value;
                            break;
                        case 1:
                            BGEditorPrefs.AssetBackColorDS = value;
                            break;

                        default:
                            throw new ArgumentOutOfRangeException();
                    }

                    // After the asset background color changes, the sprite editor's asset
                    // background is reset, on both the edit and the reset path.
                    BGSpriteEditor.ResetAssetBackgound();
                }, () =>
                {
                    switch (buttons.Current)
                    {
                        case 0:
                            assetBackColor = BGEditorPrefs.ResetAssetBackColor();
                            break;
                        case 1:
                            assetBackColor = BGEditorPrefs.ResetAssetBackColorDS();
                            break;

                        default:
                            throw new ArgumentOutOfRangeException();
                    }

                    BGSpriteEditor.ResetAssetBackgound();
                });

            // The row coloring controls are shown only when BGSettingsEditor.Ok is true.
            if (BGSettingsEditor.Ok)
            {
                BGEditorUtility.Horizontal(OnColoringGui);
            }
        }

        /// <summary>
        /// Navigation options; each toggle updates its local mirror and the matching preference.
        /// </summary>
        private void OnGeneralGui()
        {
            ToggleSetting(BGCodeBook.SettingsVerticalTab, BGCodeBook.SettingsVerticalTabTip, verticalTab, new Action<bool>(x =>
            {
                verticalTab = x;
                BGEditorPrefs.VerticalTab = x;
            }));

            ToggleSetting(BGCodeBook.Navigation_NavigationButtons, BGCodeBook.Navigation_NavigationButtonsTip, disableNavigationButtons, new Action<bool>(x =>
            {
                disableNavigationButtons = x;
                BGEditorPrefs.DisableNavigationButtons = x;
            }));

            ToggleSetting(BGCodeBook.Navigation_RightClickNavigation, BGCodeBook.Navigation_RightClickNavigationTip, disableRightClickNavigation, new Action<bool>(x =>
            {
                disableRightClickNavigation = x;
                BGEditorPrefs.DisableRightClickNavigation = x;
            }));

            ToggleSetting(BGCodeBook.Navigation_NavigationWithoutEntity, BGCodeBook.Navigation_NavigationWithoutEntityTip, disableNavigationHistoryWithoutEntity, new Action<bool>(x =>
            {
                disableNavigationHistoryWithoutEntity = x;
                BGEditorPrefs.IgnoreNavigationHistoryWithoutEntity = x;
            }));

            ToggleSetting(BGCodeBook.Navigation_NoBackwardRelationNavigation, BGCodeBook.Navigation_NoBackwardRelationNavigationTip, noBackwardRelationNavigation, new Action<bool>(x =>
            {
                noBackwardRelationNavigation = x;
                BGEditorPrefs.NoBackwardRelationNavigation = x;
            }));
        }

        /// <summary>
        /// Popup editor options, stored the same way as the other toggles.
        /// </summary>
        private void OnPopupEditorGui()
        {
            ToggleSetting(BGCodeBook.SettingsCloseSaving, BGCodeBook.SettingsCloseSavingTip, showPopupEditorColumn, new Action<bool>(x =>
            {
                showPopupEditorColumn = x;
                BGEditorPrefs.ShowPopupEditorColumn = x;
            }));


            ToggleSetting(BGCodeBook.SettingsShowEditorOnAdd, BGCodeBook.SettingsShowEditorOnAddTip, showPopupEditorOnAdd, new Action<bool>(x =>
            {
                showPopupEditorOnAdd = x;
                BGEditorPrefs.ShowPopupEditorOnAdd = x;
            }));
        }

        /// <summary>
        /// Mixes plain toggles with custom rows (hotkey, sub-assets, editor sizes) that are each
        /// drawn inside a horizontal layout.
        /// </summary>
        private void OnSavingGui()
        {
            ToggleSetting(BGCodeBook.SettingsDisableDeleteWarning, BGCodeBook.SettingsDisableDeleteWarningTip, disableDeleteWarning, new Action<bool>(x =>
            {
                disableDeleteWarning = x;
                BGEditorPrefs.DisableDeleteWarning = x;
            }));
            BGEditorUtility.Horizontal(HotkeyEditor);
            ToggleSetting(BGCodeBook.SettingsDisableCopyPasteMode, BGCodeBook.SettingsDisableCopyPasteModeTip, disableCopyPasteMode, OnRuntimeSave);
            ToggleSetting(BGCodeBook.SettingsCaseInsensitiveCheck, BGCodeBook.SettingsCaseInsensitiveCheckTip, caseInsensitiveCheck, OnCaseInsensitive);
            ToggleSetting(BGCodeBook.SettingsDisableRuntimeWarningsOnSave, BGCodeBook.SettingsDisableRuntimeWarningsOnSaveTip, disableRuntimeWarningsOnSave, OnRuntimeFieldsSave);
            ToggleSetting(BGCodeBook.SettingsDisableExportImportConfirmation, BGCodeBook.SettingsDisableExportImportConfirmationTip, disableExportImportConfirmation, OnExportImportConfirmation);
            BGEditorUtility.Horizontal(OnSubAssets);
            BGEditorUtility.Horizontal(OnSingleRecordEditorSize);
            BGEditorUtility.Horizontal(OnMultipleRecordsEditorSize);
            ToggleSetting(BGCodeBook.SettingsSavePopupPosition, BGCodeBook.SettingsSavePopupPositionTip, savePopupPosition, OnSavePopupPosition);
            ToggleSetting(BGCodeBook.SettingsRichText, BGCodeBook.SettingsRichTextTip, richText, OnRichText);
            ToggleSetting(BGCodeBook.SettingsDoNotSyncActiveTable, BGCodeBook.SettingsDoNotSyncActiveTableTip, doNotSyncActiveTable, ToggleDoNotSyncActiveTable);
            ToggleSetting(BGCodeBook.SettingsRepaintWindowInPlayMode, BGCodeBook.SettingsRepaintWindowInPlayModeTip, repaintWindowInPlayMode, ToggleRepaintWindowInPlayMode);
            // The warning shows only while the option is on, starting the frame after it is
            // switched on.
            if (repaintWindowInPlayMode)
            {
                BGEditorUtility.LabelWithStyle(BGCodeBook.SettingsRepaintWindowInPlayModeWarning, BGStyle.Attention);
            }
        }

        /// <summary>
        /// Both sliders write straight into BGSettingsEditor.Model. Width runs from 600 to the
        /// screen resolution width, height from 600 to the screen height. Reset sets both to 600.
        /// </summary>
        private void OnSingleRecordEditorSize()
        {
            BGEditorUtility.Label(BGCodeBook.SettingsSingleRecordEditorSize);
            BGEditorUtility.Label(BGCodeBook.Word_Width);
            BGSettingsEditor.Model.SRWidthProp = EditorGUILayout.Slider(BGSettingsEditor.Model.SRWidthProp, 600f, Screen.currentResolution.width);
            BGEditorUtility.Label(BGCodeBook.Word_Height);
            BGSettingsEditor.Model.SRHeightProp = EditorGUILayout.Slider(BGSettingsEditor.Model.SRHeightProp, 600f, Screen.currentResolution.height);
            if (BGEditorUtility.Button(BGCodeBook.Reset, 50))
            {
                BGSettingsEditor.Model.SRWidthProp = 600f;
                BGSettingsEditor.Model.SRHeightProp = 600f;
            }
        }

        /// <summary>
        /// Same as the single-record sizes, but with 900 as the minimum and default width and 400
        /// as the minimum and default height.
        /// </summary>
        private void OnMultipleRecordsEditorSize()
        {
            BGEditorUtility.Label(BGCodeBook.SettingsMultipleRecordsEditorSize);
            BGEditorUtility.Label(BGCodeBook.Word_Width);
            BGSettingsEditor.Model.MRWidthProp = EditorGUILayout.Slider(BGSettingsEditor.Model.MRWidthProp, 900f, Screen.currentResolution.width);
            BGEditorUtility.Label(BGCodeBook.Word_Height);
            BGSettingsEditor.Model.MRHeightProp = EditorGUILayout.Slider(BGSettingsEditor.Model.MRHeightProp, 400f, Screen.currentResolution.height);
            if (BGEditorUtility.Button(BGCodeBook.Reset, 50))
            {
                BGSettingsEditor.Model.MRWidthProp = 900f;
                BGSettingsEditor.Model.MRHeightProp = 400f;
            }
        }

        /// <summary>
        /// Edits the multi-editor hotkey. Every control calls OnMultiChange after changing
        /// multiEditor, so each edit is saved at once. The key and modifier controls are disabled
        /// while the hotkey is off.
        /// </summary>
        private void HotkeyEditor()
        {
            BGEditorUtility.Label(BGCodeBook.SettingsMultiEditorHotKey);
            BGEditorUtility.Toggle(BGCodeBook.SettingsMultiEditorEnable, multiEditor.enable, value =>
            {
                multiEditor.enable = value;
                OnMultiChange();
            });

            using (BGUsingEditor.DisableGUI(!multiEditor.enable))
            {
                BGEditorUtility.Label(BGCodeBook.SettingsMultiEditorKeyCode);

                var keyCode = multiEditor.hotKey;

                // The button label is the current key's name; clicking it opens a popup listing
                // every key code.
                if (BGEditorUtility.Button(keyCode.ToString(), 100))
                {
                    // A new key list is built on each click; its fixed height of 500 matches the
                    // popup height passed below.
                    var gui = new HotKeyView(keyCode)
                    {
                        HeightProvider = () => 500
                    };
                    BGPopup.Popup(BGCodeBook.SettingsMultiEditorChooseKeyCode, 200, 500, popup =>
                    {
                        // OnSelect is set on the popup's first draw, because it needs the popup
                        // instance to close it; the null check stops it being replaced every
                        // frame.
                        if (gui.OnSelect == null)
                        {
                            gui.OnSelect = value =>
                            {
                                multiEditor.hotKey = value;
                                OnMultiChange();
                                popup.Close();
                            };
                        }

                        gui.Gui();
                    });
                }

                BGEditorUtility.Toggle(BGCodeBook.SettingsMultiEditorMacControl, multiEditor.cmd, value =>
                {
                    multiEditor.cmd = value;
                    OnMultiChange();
                });
                BGEditorUtility.Toggle(BGCodeBook.SettingsMultiEditorShift, multiEditor.shift, value =>
                {
                    multiEditor.shift = value;
                    OnMultiChange();
                });
                BGEditorUtility.Toggle(BGCodeBook.SettingsMultiEditorAlt, multiEditor.alt, value =>
                {
                    multiEditor.alt = value;
                    OnMultiChange();
                });
            }

            // Restores the defaults: hotkey disabled, key Q, cmd on, shift and alt off.
            // OnMultiChange then saves them.
            if (BGEditorUtility.Button(BGCodeBook.SettingsMultiEditorResetToDefault))
            {
                multiEditor.enable = false;
                multiEditor.hotKey = KeyCode.Q;
                multiEditor.cmd = true;
                multiEditor.shift = false;
                multiEditor.alt = false;
                OnMultiChange();
            }


            GUILayout.FlexibleSpace();
        }

        /// <summary>
        /// This and the next three handlers each update one local mirror and its preference, so the
        /// toggle redraws with the new value.
        /// </summary>
        private void OnRuntimeSave(bool x)
        {
            disableCopyPasteMode = x;
            BGEditorPrefs.DisableCopyPasteMode = x;
        }

        private void OnCaseInsensitive(bool x)
        {
            caseInsensitiveCheck = x;
            BGEditorPrefs.CaseInsensitiveCheck = x;
        }

        private void OnRuntimeFieldsSave(bool x)
        {
            disableRuntimeWarningsOnSave = x;
            BGEditorPrefs.DisableRuntimeWarningsOnSave = x;
        }

        private void OnExportImportConfirmation(bool value)
        {
            disableExportImportConfirmation = value;
            BGEditorPrefs.DisableExportImportConfirmation = value;
        }

        /// <summary>
        /// Popup index 0 is the few-assets option and 1 the single-asset option; the preference is
        /// written only when the selection changes.
        /// </summary>
        private void OnSubAssets()
        {
            BGEditorUtility.Label(new GUIContent(BGCodeBook.SettingsGenerateSubassets, BGCodeBook.SettingsGenerateSubassetTip));
            var index = EditorGUILayout.IntPopup(subAssets, new[] {BGCodeBook.SettingsFewAssets, BGCodeBook.SettingsSingleAsset}, new[] {0, 1}, BGStyle.Editor_MiniPopup);
            if (index != subAssets)
            {
                subAssets = index;
                BGEditorPrefs.SubAssets = index;
            }

            GUILayout.FlexibleSpace();
        }


        /// <summary>
        /// Turning position saving off also deletes the stored position keys of the six editors
        /// listed below.
        /// </summary>
        private void OnSavePopupPosition(bool value)
        {
            savePopupPosition = value;
            BGEditorPrefs.SavePopupPosition = value;
            if (!value)
            {
                BGEditorPrefs.DeleteKey(BGCodeBook.Constants.NameDropdownEditor_keyPosition);
                BGEditorPrefs.DeleteKey(BGCodeBook.Constants.DictionaryDropdownEditor_keyPosition);
                BGEditorPrefs.DeleteKey(BGCodeBook.Constants.ListOfColorsGenericEditor_keyPosition);
                BGEditorPrefs.DeleteKey(BGCodeBook.Constants.ValueListGenericEditor_keyPosition);
                BGEditorPrefs.DeleteKey(BGCodeBook.Constants.RecordEditor);
                BGEditorPrefs.DeleteKey(BGCodeBook.Constants.GroupByTab_groupEditor);
            }
        }

        private void OnRichText(bool obj)
        {
            richText = obj;
            BGEditorPrefs.RichText = obj;
        }

        /// <summary>
        /// Also pushes the value to the open repo window; when no window is active, only the
        /// preference changes.
        /// </summary>
        private void ToggleDoNotSyncActiveTable(bool obj)
        {
            doNotSyncActiveTable = obj;
            BGEditorPrefs.DoNotSyncActiveTable = obj;

            if (!BGRepoWindow.Active) return;

            BGRepoWindow.Instance.DoNotSyncActiveTable = obj;
        }

        /// <summary>
        /// After storing the preference, asks the repo window instance to reread it.
        /// </summary>
        private void ToggleRepaintWindowInPlayMode(bool obj)
        {
            repaintWindowInPlayMode = obj;
            BGEditorPrefs.RepaintWindowInPlayMode = obj;
            BGRepoWindow.Instance.ReadRepaintSetting();
        }

        /// <summary>
        /// Popup list of every KeyCode value, narrowed by a text search field drawn above it.
        /// </summary>
        private class HotKeyView : BGListView<KeyCode>
        {
            private List<KeyCode> all;
            private string search = BGCodeBook.On;
            private readonly BGTableFocusController.TransferFocus transferFocus;

            public HotKeyView(KeyCode keyCode) : base(BGCodeBook.KeyCode, null, keyCode)
            {
                // Fills the full list once from the KeyCode enum; DataProvider filters it on
                // demand.
                all = new List<KeyCode>(Enum.GetValues(typeof(KeyCode)).Cast<KeyCode>());
                Provider = DataProvider;
                customNameProvider = code => code.ToString();
                transferFocus = new BGTableFocusController.TransferFocus(true);
            }

            /// <summary>
            /// Draws the search field wrapped in the focus transfer calls, then the list itself.
            /// </summary>
            public override void Gui()
            {
                using (BGUsingEditor.LabelWidth(60))
                {
                    transferFocus.Start();
                    BGEditorUtility.TextField(BGCodeBook.Word_Text, search, value => search = value);
                    transferFocus.End();
                }

                base.Gui();
            }

            /// <summary>
            /// A null or whitespace search returns the full list. Otherwise a new filtered list is
            /// built on each call.
            /// </summary>
            private List<KeyCode> DataProvider()
            {
                if (string.IsNullOrWhiteSpace(search)) return all;

                return all.Where(Filter).ToList();
            }

            /// <summary>
            /// Case-sensitive ordinal substring match on the key name; for example "F1" matches F1
            /// and F10 through F15, while "q" does not match Q.
            /// </summary>
            private bool Filter(KeyCode arg)
            {
                return arg.ToString().IndexOf(search, StringComparison.Ordinal) != -1;
            }
        }
    }
}
