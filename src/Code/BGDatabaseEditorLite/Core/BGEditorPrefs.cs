/*
 * Stores the database editor's preferences in Unity's EditorPrefs and exposes each one as a static
 * property tied to one fixed key. Every typed read goes through Get. Get looks in the shared
 * in-memory dictionary first, falls back to EditorPrefs only on a miss, and caches whatever it
 * finds, including fallback defaults. Every write updates that dictionary and EditorPrefs
 * together, so the two stay in step. Colors and Vector2 values are kept as delimited strings and
 * the shortcut config as JSON. Some properties clamp values on both read and write, and two keep
 * an extra nullable cache field on top of the dictionary.
 */
using System;
using System.Collections.Generic;
using UnityEditor;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
    public static partial class BGEditorPrefs
    {
        /// <summary>
        /// Inclusive bounds that SpritePreviewSize applies on both read and write. Because a
        /// missing int key reads as 0, an unset size comes back as 64.
        /// </summary>
        public const  int         minSpritePreview = 64,
                                  maxSpritePreview = 148;
        
        /// <summary>
        /// Each string is both the EditorPrefs key and the key into the serialized cache. Two
        /// properties sharing one string would share one value, and changing a string leaves values
        /// saved under the old one unread.
        /// </summary>
        private const   string    AssetDirectoryKey                  = "BansheeGZ.BGDatabase.AssetDirectory",
                                  RepoAutosaveKey                    = "BansheeGZ.BGDatabase.RepoAutosave",
                                  RepoAutosaveDelayKey               = "BansheeGZ.BGDatabase.RepoAutosaveDelay",
                                  SettingsAutosaveKey                = "BansheeGZ.BGDatabase.SettingsAutosave",
                                  SettingsAutosaveDelayKey           = "BansheeGZ.BGDatabase.SettingsAutosaveDelay",
                                  EntityAutosaveKey                  = "BansheeGZ.BGDatabase.EntityAutosave", 
                                  EntityAutosaveWarningKey           = "BansheeGZ.BGDatabase.EntityAutosaveWarning";


        
        /// <summary>
        /// The only property here that uses this key is the read-only SettingsFile; the key is
        /// public so other code can pass it to the public helpers.
        /// </summary>
        public const    string    SettingsFileKey                    = "BansheeGZ.BGDatabase.SettingsFile";
        private const   string    SettingsMergeFolderKey             = "BansheeGZ.BGDatabase.MergeFolder";
        private const   string    DefaultAssetLoaderKey              = "BansheeGZ.BGDatabase.DefaultAssetLoader";
        private const   string    DefaultAssetLoaderConfigKey        = "BansheeGZ.BGDatabase.DefaultAssetLoaderConfig";
        private const   string    CurrentRowColorKey                 = "BansheeGZ.BGDatabase.CurrentRowColor";
        /// <summary>
        /// Returned by GetColor when the key is missing or malformed, and also by the matching
        /// Reset method.
        /// </summary>
        private static  readonly  Color CurrentRowColorDefault       = new Color(0, 0, 1, .1f);
        private const   string    SelectedRowColorKey                = "BansheeGZ.BGDatabase.SelectedRowColor";
        private static  readonly  Color SelectedRowColorDefault      = new Color(0, 1, 0, 0.1f);
        private const   string    VerticalTabKey                     = "BansheeGZ.BGDatabase.VerticalTab";
        private const   string    SortSpritesAlphabeticalKey         = "BansheeGZ.BGDatabase.SortSpritesAlphabetical";
        private const   string    AutoRepackAtlasKey                 = "BansheeGZ.BGDatabase.AutoRepackAtlas";
        private const   string    DisableDeleteWarningKey            = "BansheeGZ.BGDatabase.DisableDeleteWarning";
        private const   string    GuiSkinKey                         = "BansheeGZ.BGDatabase.GuiSkin";
        private const   string    SpritePreviewSizeKey               = "BansheeGZ.BGDatabase.SpritePreviewSize";
        private const   string    SpritePreviewStretchKey            = "BansheeGZ.BGDatabase.SpritePreviewStretch";
        private const   string    DisableCopyPasteModeKey            = "BansheeGZ.BGDatabase.DisableCopyPasteMode";
        private const   string    CaseInsensitiveCheckKey            = "BansheeGZ.BGDatabase.CaseInsensitiveCheck";
        private const   string    ShowFirstSpriteOnlyKey             = "BansheeGZ.BGDatabase.ShowFirstSpriteOnly";
        private const   string    SortNamesAlphabeticalKey           = "BansheeGZ.BGDatabase.SortNamesAlphabetical";
        private const   string    RichTextKey                        = "BansheeGZ.BGDatabase.RichText";
        private const   string    UseTableInESKey                    = "BansheeGZ.BGDatabase.UseTableInES";
        
        /// <summary>
        /// Defaults for the DS-suffixed color properties. These use their own keys, so each pair of
        /// colors is stored independently.
        /// </summary>
        private static  readonly  Color CurrentRowColorDefaultPro    = new Color(1, 1, 1, .15f);
        private static  readonly  Color SelectedRowColorDefaultPro   = new Color(0, 1, 0, 0.1f);
        private const   string    CurrentRowColorProKey              = "BansheeGZ.BGDatabase.CurrentRowColorDS";
        private const   string    SelectedRowColorProKey             = "BansheeGZ.BGDatabase.SelectedRowColorDS";
        private const   string    AssetBackColorKey                  = "BansheeGZ.BGDatabase.AssetBackColor";
        private static  readonly  Color AssetBackColorDefault        = Color.white;
        private static  readonly  Color AssetBackColorDefaultPro     = new Color(0.16f, 0.16f, 0.16f, 1f);
        private const   string    AssetBackColorProKey               = "BansheeGZ.BGDatabase.AssetBackColorDS";
        /// <summary>
        /// These keys use a shorter prefix than the ones above; the property names spell them out,
        /// but only these exact strings locate values already saved.
        /// </summary>
        private const   string    SubAssetsKey                       = "BGZ.D.SubAssets";
        private const   string    DisableRWOSKey                     = "BGZ.D.DisableRWOS";
        private const   string    DisableEICKey                      = "BGZ.D.DisableEIC";
        private const   string    IgnoreNWEKey                       = "BGZ.D.IgnoreNWE";
        private const   string    DisableNBKey                       = "BGZ.D.DisableNB";
        private const   string    DisableRCNKey                      = "BGZ.D.DisableRCN";
        
        private const   string    SaveESKKey                         = "BGZ.D.SaveESK";
        private const   string    EnumsMapKey                        = "BGZ.D.EnumsMap";
        private const   string    ViewTSAKey                         = "BGZ.D.ViewTSA";
        private const   string    SavePPKey                          = "BGZ.D.SavePP";
        /// <summary>
        /// Public keys that code outside the class can use. Only GetString, SetString, GetVector2,
        /// SetVector2 and DeleteKey are public helpers, so outside code can use these keys only
        /// through those.
        /// </summary>
        public const   string    WindowPositionRelationSingleKey     = "BGZ.D.WPRS";
        public const   string    WindowPositionRelationMultipleKey   = "BGZ.D.WPRM";
        public const   string    WindowPositionAssetKey              = "BGZ.D.WPAS";
        public const   string    WindowPositionAssetCKey             = "BGZ.D.WPASC";
        public const   string    WindowPositionListKey               = "BGZ.D.WPLS";
        public const   string    WindowPositionSimpleKey             = "BGZ.D.WPSL";
        public const  string    DoNotSyncActiveTableKey             = "BGZ.D.DNST";
        public const  string    RegularWindowForHashtableKey        = "BGZ.D.RTFH";
        public const  string    ShowFBConvertableKey                = "BGZ.D.FBC";
        public const  string    ShowPopupEditorColumnKey            = "BGZ.D.SPEC";
        public const  string    ShowPopupEditorOnAddKey             = "BGZ.D.SPEA";
        public const   string    FlattenNestedHierarchyKey           = "BGZ.D.FNH";
        public const   string    CustomBackupFolderKey               = "BGZ.D.CBF";
        public const   string    NoBackwardRelationNavigationKey     = "BGZ.D.NBN";
        
        public const   string    MultilineEditorKey                  = "BGZ.D.MLE";

        
        public const   string    NewFieldInRegularWindowKey          = "BGZ.D.NFR";
        public const   string    NestedPopupInRegularWindowKey       = "BGZ.D.NPR";
        public const   string    RepaintWindowInPlayModeKey          = "BGZ.D.RWPM";
        public const   string    Array2DInRegularWindowKey           = "BGZ.D.A2D";
        public const   string    Array2DCellWidthKey                 = "BGZ.D.A2W";
        public const   string    Array2DCellHeightKey                = "BGZ.D.A2H";
        
        public const   string    EnableEditInSearchWindowKey         = "BGZ.D.EEIS";
        public const   string    ContinuationJobIdRequestKey         = "BGZ.D.CJIR";
        

        #region Serialized

        /// <summary>
        /// Cache of every value read or written, keyed by EditorPrefs key and holding boxed values.
        /// Once a key is cached, changes made to EditorPrefs by other means are not seen until
        /// DeleteKey or a Reset method removes the entry. A key must always be read with the same
        /// type, because Get unboxes with a direct cast that throws InvalidCastException on a
        /// mismatch.
        /// </summary>
        private static Dictionary<string, object> serialized = new Dictionary<string, object>();

        #endregion


        #region Public

        /// <summary>
        /// Plain string settings pass straight through GetString and SetString, so an unset one
        /// reads as an empty string.
        /// </summary>
        public static string SettingsMergeFolder
        {
            get=>GetString(SettingsMergeFolderKey);
            set => SetString(SettingsMergeFolderKey, value);
        }
        
        /// <summary>
        /// Read-only, and returns an empty string when the key was never set.
        /// </summary>
        [Obsolete("This shared path location was deprecated in favor of database Guid based locations")]
        public static string SettingsFile => GetString(SettingsFileKey);

        public static string DefaultAssetLoader
        {
            get=>GetString(DefaultAssetLoaderKey);
            set => SetString(DefaultAssetLoaderKey, value);
        }
        
        public static string DefaultAssetLoaderConfig
        {
            get=>GetString(DefaultAssetLoaderConfigKey);
            set => SetString(DefaultAssetLoaderConfigKey, value);
        }
        
        public static string AssetDirectory
        {
            get=>GetString(AssetDirectoryKey);
            set => SetString(AssetDirectoryKey, value);
        }
        
        /// <summary>
        /// Unset bool keys read as false, so each autosave switch starts off.
        /// </summary>
        public static bool RepoAutosave
        {
            get => GetBool(RepoAutosaveKey);
            set => SetBool(RepoAutosaveKey, value);
        }

        public static bool EntityAutosave
        {
            get => GetBool(EntityAutosaveKey);
            set => SetBool(EntityAutosaveKey, value);
        }
        
        public static bool EntityAutosaveWarning
        {
            get => GetBool(EntityAutosaveWarningKey);
            set => SetBool(EntityAutosaveWarningKey, value);
        }
        
        /// <summary>
        /// Never reports a delay below 0.5. An unset key (read as 0) and a stored 0.2 both come
        /// back as 0.5, and the setter raises anything smaller to 0.5 before storing it.
        /// </summary>
        public static float RepoAutosaveDelay
        {
            get
            {
                var result = GetFloat(RepoAutosaveDelayKey);
                return result >= .5 ? result : .5f;
            }
            set
            {
                if (value < .5) value = .5f;
                SetFloat(RepoAutosaveDelayKey, value);
            }
        }

        public static bool SettingsAutosave
        {
            get => GetBool(SettingsAutosaveKey);
            set => SetBool(SettingsAutosaveKey, value);
        }

        /// <summary>
        /// Same 0.5 lower bound as RepoAutosaveDelay, applied on read and write under its own key.
        /// </summary>
        public static float SettingsAutosaveDelay
        {
            get
            {
                var result = GetFloat(SettingsAutosaveDelayKey);
                return result >= .5 ? result : .5f;
            }
            set
            {
                if (value < .5) value = .5f;
                SetFloat(SettingsAutosaveDelayKey, value);
            }
        }


        
        /// <summary>
        /// Read through GetColor, which falls back to the given default when nothing usable is
        /// stored. That fallback is then cached and stays until the key is written or reset.
        /// </summary>
        public static Color CurrentRowColor
        {
            get => GetColor(CurrentRowColorKey, CurrentRowColorDefault);
            set => SetColor(CurrentRowColorKey, value);
        }

        public static Color SelectedRowColor
        {
            get => GetColor(SelectedRowColorKey, SelectedRowColorDefault);
            set => SetColor(SelectedRowColorKey, value);
        }

        public static Color CurrentRowColorDS
        {
            get => GetColor(CurrentRowColorProKey, CurrentRowColorDefaultPro);
            set => SetColor(CurrentRowColorProKey, value);
        }

        public static Color SelectedRowColorDS
        {
            get => GetColor(SelectedRowColorProKey, SelectedRowColorDefaultPro);
            set => SetColor(SelectedRowColorProKey, value);
        }

        public static Color AssetBackColor
        {
            get => GetColor(AssetBackColorKey, AssetBackColorDefault);
            set => SetColor(AssetBackColorKey, value);
        }

        public static Color AssetBackColorDS
        {
            get => GetColor(AssetBackColorProKey, AssetBackColorDefaultPro);
            set => SetColor(AssetBackColorProKey, value);
        }

        public static bool VerticalTab
        {
            get=>GetBool(VerticalTabKey);
            set => SetBool(VerticalTabKey, value);
        }

        /// <summary>
        /// The property name is spelled out while the key uses a short form; the stored value is
        /// found only through DisableRWOSKey.
        /// </summary>
        public static bool DisableRuntimeWarningsOnSave
        {
            get=>GetBool(DisableRWOSKey);
            set => SetBool(DisableRWOSKey, value);
        }
        
        public static bool DisableExportImportConfirmation
        {
            get=>GetBool(DisableEICKey);
            set => SetBool(DisableEICKey, value);
        }

        public static bool IgnoreNavigationHistoryWithoutEntity
        {
            get=>GetBool(IgnoreNWEKey);
            set => SetBool(IgnoreNWEKey, value);
        }
        
        public static bool DisableNavigationButtons
        {
            get=>GetBool(DisableNBKey);
            set => SetBool(DisableNBKey, value);
        }

        public static bool DisableRightClickNavigation
        {
            get=>GetBool(DisableRCNKey);
            set => SetBool(DisableRCNKey, value);
        }
        
        public static bool SortSpritesAlphabetical
        {
            get => GetBool(SortSpritesAlphabeticalKey);
            set => SetBool(SortSpritesAlphabeticalKey, value);
        }

        public static bool SavePopupPosition
        {
            get => GetBool(SavePPKey);
            set => SetBool(SavePPKey, value);
        }
        
        /// <summary>
        /// Stored as a plain int; an unset key reads as 0.
        /// </summary>
        public static int SubAssets
        {
            get => GetInt(SubAssetsKey);
            set => SetInt(SubAssetsKey, value);
        }


        /// <summary>
        /// Both the cache entry and the stored key must go. Deleting only the EditorPrefs key would
        /// leave the cached color in place, and the property would keep returning it. The returned
        /// color is the one the next CurrentRowColor read produces.
        /// </summary>
        public static Color ResetHighlightColor()
        {
            serialized.Remove(CurrentRowColorKey);
            EditorPrefs.DeleteKey(CurrentRowColorKey);
            return CurrentRowColorDefault;
        }

        /// <summary>
        /// Same two-step reset as ResetHighlightColor, for the selected-row key.
        /// </summary>
        public static Color ResetSelectedColor()
        {
            serialized.Remove(SelectedRowColorKey);
            EditorPrefs.DeleteKey(SelectedRowColorKey);
            return SelectedRowColorDefault;
        }

        /// <summary>
        /// Resets the DS current-row color the same way; the next read yields
        /// CurrentRowColorDefaultPro.
        /// </summary>
        public static Color ResetHighlightColorDS()
        {
            serialized.Remove(CurrentRowColorProKey);
            EditorPrefs.DeleteKey(CurrentRowColorProKey);
            return CurrentRowColorDefaultPro;
        }

        public static Color ResetSelectedColorDS()
        {
            serialized.Remove(SelectedRowColorProKey);
            EditorPrefs.DeleteKey(SelectedRowColorProKey);
            return SelectedRowColorDefaultPro;
        }

        /// <summary>
        /// Resets the asset background color. The next AssetBackColor read finds no string and
        /// yields white.
        /// </summary>
        public static Color ResetAssetBackColor()
        {
            serialized.Remove(AssetBackColorKey);
            EditorPrefs.DeleteKey(AssetBackColorKey);
            return AssetBackColorDefault;
        }

        public static Color ResetAssetBackColorDS()
        {
            serialized.Remove(AssetBackColorProKey);
            EditorPrefs.DeleteKey(AssetBackColorProKey);
            return AssetBackColorDefaultPro;
        }
        
        public static bool DisableDeleteWarning
        {
            get=>GetBool(DisableDeleteWarningKey);
            set => SetBool(DisableDeleteWarningKey, value);
        }
        
        /// <summary>
        /// Assigning the current value does nothing, so no key is written. Because an unset key
        /// reads as 0, assigning 0 before any other value leaves HasGuiSkin false.
        /// </summary>
        public static int GuiSkin
        {
            get=>GetInt(GuiSkinKey);
            set
            {
                var oldSkin = GuiSkin;
                if (value == oldSkin) return;

                // Pushes the new skin to BGStyle first, then persists the int.
                BGStyle.GuiSkin = (BGGuiSkin) value;
                SetInt(GuiSkinKey, value);
            }
        }
        
        /// <summary>
        /// Asks EditorPrefs directly rather than the cache, so it reports whether the key was ever
        /// stored, not whether it was read.
        /// </summary>
        public static bool HasGuiSkin => EditorPrefs.HasKey(GuiSkinKey);

        public static bool DisableCopyPasteMode
        {
            get=>GetBool(DisableCopyPasteModeKey);
            set => SetBool(DisableCopyPasteModeKey, value);
        }
        
        public static bool CaseInsensitiveCheck
        {
            get=>GetBool(CaseInsensitiveCheckKey);
            set => SetBool(CaseInsensitiveCheckKey, value);
        }
        
        /// <summary>
        /// Clamped to [minSpritePreview, maxSpritePreview] both ways. Storing 500 saves 148, and an
        /// unset key reads as 0 and comes back as 64.
        /// </summary>
        public static int SpritePreviewSize
        {
            get=>Mathf.Clamp(GetInt(SpritePreviewSizeKey), minSpritePreview, maxSpritePreview);
            set => SetInt(SpritePreviewSizeKey, Mathf.Clamp(value, minSpritePreview, maxSpritePreview));
        }

        public static bool SpritePreviewStretch
        {
            get=>GetBool(SpritePreviewStretchKey);
            set => SetBool(SpritePreviewStretchKey, value);
        }

        public static bool ShowFirstSpriteOnly
        {
            get=>GetBool(ShowFirstSpriteOnlyKey);
            set => SetBool(ShowFirstSpriteOnlyKey, value);
        }

        public static bool SortNamesAlphabetical
        {
            get=>GetBool(SortNamesAlphabeticalKey);
            set => SetBool(SortNamesAlphabeticalKey, value);
        }


        
        public static bool UseTableInEntitySelector
        {
            get=>GetBool(UseTableInESKey);
            set => SetBool(UseTableInESKey, value);
        }

        public static bool SaveEntitySelector
        {
            get=>GetBool(SaveESKKey);
            set => SetBool(SaveESKKey, value);
        }

        /// <summary>
        /// A second cache on top of serialized, where null means not yet loaded.
        /// </summary>
        private static bool? richText;
        
        public static bool RichText
        {
            get
            {
                // Loaded on the first read; later reads skip Get entirely.
                if (!richText.HasValue) richText = GetBool(RichTextKey);
                return richText.Value;
            }
            set
            {
                // Skips the write when the value is already known and unchanged. If set before any
                // read, the field is null, so the write always happens.
                if (richText!=null && richText.Value == value) return;
                richText = value;
                SetBool(RichTextKey, value);
            }
        }

        /// <summary>
        /// Same lazy pattern as richText. Since DoNotSyncActiveTableKey is public, DeleteKey on it
        /// clears serialized and EditorPrefs, but this field keeps the old value until the property
        /// is set again.
        /// </summary>
        private static bool? doNotSyncActiveTable;

        public static bool DoNotSyncActiveTable
        {
            get
            {
                if (!doNotSyncActiveTable.HasValue) doNotSyncActiveTable = GetBool(BGEditorPrefs.DoNotSyncActiveTableKey);
                return doNotSyncActiveTable.Value;
            }
            set
            {
                if (doNotSyncActiveTable != null && doNotSyncActiveTable.Value == value) return;
                doNotSyncActiveTable = value;
                SetBool(BGEditorPrefs.DoNotSyncActiveTableKey, value);
            }
        }

        /// <summary>
        /// Kept as an opaque string; this class neither parses nor checks it.
        /// </summary>
        public static string EnumsMap
        {
            get => GetString(EnumsMapKey);
            set => SetString(EnumsMapKey, value);
        }
        
     
        public static bool ViewTablesSortAlpha
        {
            get=>GetBool(ViewTSAKey);
            set => SetBool(ViewTSAKey, value);
        }    
        
        
        public static  bool RegularWindowForHashtable
        {
            get => GetBool(RegularWindowForHashtableKey);
            set => SetBool(RegularWindowForHashtableKey, value);
        }

        public static  bool ShowFBConvertable
        {
            get => GetBool(ShowFBConvertableKey);
            set => SetBool(ShowFBConvertableKey, value);
        }
        
        public static bool ShowPopupEditorColumn
        {
            get => GetBool(ShowPopupEditorColumnKey);
            set => SetBool(ShowPopupEditorColumnKey, value);
        }
        
        public static bool ShowPopupEditorOnAdd
        {
            get => GetBool(ShowPopupEditorOnAddKey);
            set => SetBool(ShowPopupEditorOnAddKey, value);
        }

        
        public static bool FlattenNestedHierarchy
        {
            get => GetBool(FlattenNestedHierarchyKey);
            set => SetBool(FlattenNestedHierarchyKey, value);
        }
        
        public static string CustomBackupFolder
        {
            get=>GetString(CustomBackupFolderKey);
            set => SetString(CustomBackupFolderKey, value);
        }
        
        public static bool NoBackwardRelationNavigation
        {
            get=>GetBool(NoBackwardRelationNavigationKey);
            set => SetBool(NoBackwardRelationNavigationKey, value);
        }


        [Serializable]
        public partial class KeyConfig
        {
            public bool e;
            public KeyCode k;
            public bool s, c, a;

            /// <summary>
            /// True only for a KeyDown event whose key equals k and whose Control, Shift and Alt
            /// states equal c, s and a; the negated XORs are equality tests. With k = Q and c =
            /// true, Ctrl+Q matches, but Ctrl+Shift+Q and plain Q do not.
            /// </summary>
            public bool IsPressed
            {
                get
                {
                    // Event.current is set by Unity only during GUI event handling. Outside it the
                    // value is null and this line throws.
                    Event current; 
                    return (current = Event.current).type==EventType.KeyDown && current.keyCode == k && !(c ^ current.control) && !(s^current.shift) && a == current.alt;
                }
            }
        }

        /// <summary>
        /// When nothing is stored (empty or whitespace JSON), falls back to Q with c set and the
        /// other flags false. Otherwise it deserializes a new KeyConfig on every read, so changes
        /// to a returned instance persist only once assigned back through the setter.
        /// </summary>
        public static KeyConfig MultiEditor
        {
            get
            {
                var json=GetString(MultilineEditorKey);

                return string.IsNullOrWhiteSpace(json) ? new KeyConfig {k =  KeyCode.Q, c = true} : JsonUtility.FromJson<KeyConfig>(json);
            }
            set
            {
                // Saved as JsonUtility text through the same cached string path as the other
                // string settings.
                SetString(MultilineEditorKey, JsonUtility.ToJson(value)); 
            }
        }


        public static bool NewFieldInRegularWindow
        {
            get => GetBool(NewFieldInRegularWindowKey);
            set => SetBool(NewFieldInRegularWindowKey, value);
        }

        public static bool NestedPopupInRegularWindow
        {
            get => GetBool(NestedPopupInRegularWindowKey);
            set => SetBool(NestedPopupInRegularWindowKey, value);
        }
        
        public static bool RepaintWindowInPlayMode
        {
            get => GetBool(RepaintWindowInPlayModeKey);
            set => SetBool(RepaintWindowInPlayModeKey, value);
        }
        
        public static bool Array2DInRegularWindow
        {
            get => GetBool(Array2DInRegularWindowKey);
            set => SetBool(Array2DInRegularWindowKey, value);
        }
        
        /// <summary>
        /// Clamped to [BGEditorUtility.MinRowHeight, 200] on read and write, so storing 500 saves
        /// 200. An unset key, read as 0, is first raised to MinRowHeight and then capped at 200.
        /// </summary>
        public static int Array2DCellWidth
        {
            get => Mathf.Min(Mathf.Max(GetInt(Array2DCellWidthKey), BGEditorUtility.MinRowHeight), 200);
            set => SetInt(Array2DCellWidthKey, Mathf.Min(Mathf.Max(value, BGEditorUtility.MinRowHeight), 200) );
        }
        
        /// <summary>
        /// Same clamping as Array2DCellWidth, under its own key.
        /// </summary>
        public static int Array2DCellHeight
        {
            get=>Mathf.Min(Mathf.Max(GetInt(Array2DCellHeightKey), BGEditorUtility.MinRowHeight), 200);
            set => SetInt(Array2DCellHeightKey, Mathf.Min(Mathf.Max(value, BGEditorUtility.MinRowHeight), 200));
        }

        public static bool EnableEditInSearchWindow
        {
            get => GetBool(EnableEditInSearchWindowKey);
            set => SetBool(EnableEditInSearchWindowKey, value);
        }

        /// <summary>
        /// Same cached string path as the other string settings; empty when never set.
        /// </summary>
        public static string ContinuationJobIdRequest
        {
            get => GetString(ContinuationJobIdRequestKey);
            set => SetString(ContinuationJobIdRequestKey, value);
        }

        /// <summary>
        /// Public string accessor. An unset key yields EditorPrefs' empty-string default, which is
        /// then cached like any other value.
        /// </summary>
        public static string GetString(string key) => Get(key, () => EditorPrefs.GetString(key));

        /// <summary>
        /// Writes the cache as well as EditorPrefs, so the next read through Get returns this value
        /// without touching EditorPrefs.
        /// </summary>
        public static void SetString(string key, string value)
        {
            serialized[key] = value;
            EditorPrefs.SetString(key, value);
        }

        /// <summary>
        /// The typed pairs below follow one rule: getters go through Get with a lambda that reads
        /// EditorPrefs, and setters write both stores. An unset key reads as false, 0 or 0f.
        /// </summary>
        private static bool GetBool(string key) => Get(key, () => EditorPrefs.GetBool(key));
        private static void SetBool(string key, bool value)
        {
            serialized[key] = value;
            EditorPrefs.SetBool(key, value);
        }
        
        private static float GetFloat(string key) => Get(key, () => EditorPrefs.GetFloat(key));
        private static void SetFloat(string key, float value)
        {
            serialized[key] = value;
            EditorPrefs.SetFloat(key, value);
        }

        
        private static int GetInt(string key) => Get(key, () => EditorPrefs.GetInt(key));
        private static void SetInt(string key, int value)
        {
            serialized[key] = value;
            EditorPrefs.SetInt(key, value);
        }
       
        /// <summary>
        /// Expects four parts, r|g|b|a, split on '|'. An empty string or a different part count
        /// yields defaultValue. A part that does not parse makes float.Parse throw, in which case
        /// Get caches nothing and every read throws again.
        /// </summary>
        private static Color GetColor(string key, Color defaultValue) => Get(key, () =>
        {
            var stringValue = EditorPrefs.GetString(key);
            if (string.IsNullOrEmpty(stringValue)) return defaultValue;

            var split = stringValue.Split('|');
            if (split.Length != 4) return defaultValue;
            return new Color(float.Parse(split[0]), float.Parse(split[1]), float.Parse(split[2]), float.Parse(split[3]));
        });
        
        /// <summary>
        /// Joins the four channels with BGConsts.SplitSymbol. GetColor splits on '|', so values
        /// round-trip only while that symbol is '|'.
        /// </summary>
        private static void SetColor(string key, Color value)
        {
            serialized[key] = value;
            EditorPrefs.SetString(key, value.r +BGConsts.SplitSymbol+ value.g + BGConsts.SplitSymbol + value.b + BGConsts.SplitSymbol + value.a);
        }
        
        /// <summary>
        /// Overload whose fallback is Vector2.zero.
        /// </summary>
        public static Vector2 GetVector2(string key)=>GetVector2(key, Vector2.zero);
        
        /// <summary>
        /// Same scheme as GetColor, with two parts x|y. A missing or wrong-count string returns
        /// defaultValue, and that default is cached, so a later call for the same key with a
        /// different default still gets the first one.
        /// </summary>
        public static Vector2 GetVector2(string key, Vector2 defaultValue) => Get(key, () =>
        {
            var stringValue = EditorPrefs.GetString(key);
            if (string.IsNullOrEmpty(stringValue)) return defaultValue;

            var split = stringValue.Split('|');
            if (split.Length != 2) return defaultValue;
            return new Vector2(float.Parse(split[0]), float.Parse(split[1]));
        });
        
        /// <summary>
        /// Writes x, the split symbol, then y. GetVector2 reads this back only if it splits into
        /// exactly two '|'-separated parts.
        /// </summary>
        public static void SetVector2(string key, Vector2 value)
        {
            serialized[key] = value;
            EditorPrefs.SetString(key, value.x.ToString()+BGConsts.SplitSymbol + value.y);
        }

        
        /// <summary>
        /// Central lookup. A hit returns the stored object unboxed to T. A miss runs getter, which
        /// reads EditorPrefs, and caches the result, so after one successful read a key is not
        /// fetched from EditorPrefs again until its entry is removed.
        /// </summary>
        private static T Get<T>(string key, Func<T> getter)
        {
            object result;
            if (serialized.TryGetValue(key, out result)) return (T) result;
            
            var value = getter.Invoke();
            serialized[key] = value;
            return value;
        }
        
        
        /// <summary>
        /// Clears both the cache and EditorPrefs, so the next read falls back to the type's
        /// default. The nullable fields behind RichText and DoNotSyncActiveTable are not touched.
        /// </summary>
        public static void DeleteKey(string key)
        {
            serialized.Remove(key);
            EditorPrefs.DeleteKey(key);
        }        
        #endregion




    }
}
