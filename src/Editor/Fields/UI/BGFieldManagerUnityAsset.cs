/*
 * Edits a database cell that stores a path string and shows the array of assets of type T that the
 * field's asset loader finds at that path. Edit loads the assets through the loader's manager. It
 * draws either a count button with a preview of the first asset or a not-loaded button, and it
 * accepts dragged objects, whose resolved path is checked by loading before it is stored. Clicking
 * the button raises OnOpen and opens a popup for choosing, clearing and inspecting the path, while
 * the popup from GetEditSettings swaps the field's loader type. ToStringSize formats file sizes
 * for that popup.
 */
namespace BansheeGz.BGDatabase.Editor
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using UnityEditor;
    using UnityEngine;
    using Object = UnityEngine.Object;

    /// <summary>
    /// Manages editing BGFieldUnityAssetArray
    /// </summary>
    public abstract class BGFieldManagerUnityAssetArrayA<T> : BGFieldManagerA, BGFieldManagerA.PopupEditorI where T : Object
    {
        /// <summary>
        /// Built once in the constructor and handed out unchanged by GetEditSettings.
        /// </summary>
        private readonly Action<BGField> editSettings;

        /// <summary>
        /// Supported file formats
        /// </summary>
        public abstract string SupportedFileFormats { get; }

        protected abstract string CanBeResolved(Object o);

        /// <summary> Thrown when some asset has been opened</summary>
        public event Action<object, BGField, BGEntity> OnOpen;

        /// <summary>
        /// Call this method when opening some asset
        /// </summary>
        public void Open(BGField field, BGEntity entity)
        {
            // The manager itself is passed as sender; with no subscribers nothing is raised.
            OnOpen?.Invoke(this, field, entity);
        }

        protected BGFieldManagerUnityAssetArrayA()
        {
            // Opens a 400x200 popup with a dropdown of loader types for the field, followed by the
            // editor of the current loader's own settings.
            editSettings = field =>
            {
                var control = (BGFieldUnityAssetArrayA<T>)field;
                BGPopup.Popup(bgs.BGFieldManagerUnityAssetArrayA_Settings, 400, 200, content =>
                {
                    var loaderTypes = BGAssetLoaderA.LoaderTypes;
                    var names = loaderTypes.ConvertAll<string>(BGAttribute.GetName).ToArray();
                    // Yields -1 when the current loader's type is not in the list, so the dropdown
                    // shows no selection.
                    var index = loaderTypes.FindIndex(type => type == control.AssetLoader.GetType());
                    var newIndex = EditorGUILayout.Popup(bgs.BGFieldManagerUnityAssetArrayA_Loader, index, names, BGStyle.Editor_MiniPopup);
                    if (newIndex != index)
                    {
                        // Swaps in a fresh instance of the picked loader type, dropping the
                        // settings of the previous loader.
                        control.AssetLoader = BGUtil.Create<BGAssetLoaderA>(loaderTypes[newIndex], false);
                        // Ends this GUI pass at once, so the line below never draws an editor for
                        // the loader just replaced.
                        GUIUtility.ExitGUI();
                    }

                    // Drawn on every pass without a type change, using the manager registered for
                    // the loader's runtime type.
                    BGAssetLoaderManagerA.GetManager(control.AssetLoader.GetType()).Edit(control.AssetLoader);
                });
            };
        }

        #region BGFieldManagerA

        /// <summary>
        /// Editor settings
        /// </summary>
        public override Action<BGField> GetEditSettings() => editSettings;

        /// <summary>
        /// Edits the field 
        /// </summary>
        public override void Edit(BGEntityViewContext context, BGField field, BGEntity entity, BGFieldViewContext fieldContext)
        {
            var control = (BGFieldUnityAssetArrayA<T>)field;


            var loaderManager = BGAssetLoaderManagerA.GetManager(control.AssetLoader.GetType());
            // Lets the loader manager prepare the loader before the stored path is loaded below.
            loaderManager.BeforeEdit(control.AssetLoader);
            // The cell value is a path string addressed by the entity's row index.
            var url = control.GetStoredValue(entity.Index);

            var isNotLoaded = string.IsNullOrEmpty(url);
            // Null or empty paths skip loading, so value stays null.
            var value = isNotLoaded ? null : loaderManager.TryToLoadAll<T>(url, control.AssetLoader);


            bool mouseDown;
            Rect rect;
            // A path that loads no assets is treated the same as no path at all.
            if (value == null || value.Length == 0)
            {
                mouseDown = BGFieldManagerUnityAssetA<T>.ShowNotLoadedButton(url, fieldContext);
                rect = GUILayoutUtility.GetLastRect();

            }
            else
            {
                var width = fieldContext.Width;
                // Narrows the button by one row height to leave a square for the preview, e.g.
                // width 200 and height 20 give a 180-wide button.
                fieldContext.Set(width - fieldContext.Height, fieldContext.Height);
                mouseDown = GUILayout.Button($"{value.Length} resouces from {url}", BGStyle.CellButton, fieldContext.Options);

                rect = GUILayoutUtility.GetLastRect();

                fieldContext.Set(fieldContext.Height, fieldContext.Height);
                // Reserves the square in the layout; the preview is then placed by hand right of
                // the button with a 1-pixel inset, so a 20-high row gets an 18x18 preview.
                GUILayoutUtility.GetRect(fieldContext.Height, fieldContext.Height, fieldContext.Options);
                var previewRect = new Rect(rect)
                {
                    x = rect.max.x + 1,      
                    y = rect.y + 1,
                    width = rect.height - 2,
                    height = rect.height - 2
                };
                ShowValue(previewRect, value[0]);

                // Restores the original width so later cells lay out unchanged.
                fieldContext.Set(width, fieldContext.Height);
            }

            //Drag and drop files
            BGEditorUtility.DragArea<Object>(rect, o => AssignPath(loaderManager.ResolvePath(control.AssetLoader, o)));

            //checks the path can be loaded, then stores it as the cell's value
            void AssignPath(string path)
            {
                // Loading runs before the field id is recorded and the path stored, so a path that
                // yields no assets is checked first.
                LoadAndCheck(loaderManager, control.AssetLoader, path);
                context.SetLastUpdatedFieldId(field.Id);
                control.SetStoredValue(entity.Index, path);
            }

            // Everything below runs only on the frame the cell button was clicked.
            if (!mouseDown) return;


            context.SetLastEditRequestEntityId(entity.Id, field.Id);
            Open(field, entity);

            //open popup editor
            BGPopup.Popup(bgs.PopupEditor, 360, 200, content =>
            {
                // Editor asset path of the first loaded asset, or null when nothing loaded.
                var assetPath = value != null && value.Length != 0 ? AssetDatabase.GetAssetPath(value[0]) : null;

                BGEditorUtility.Horizontal(() =>
                {

                    var iconRect = GUILayoutUtility.GetRect(146, 146, BGEditorUtility.GetOptions(146, 146));
                    if (value != null && value.Length != 0)
                    {
                        ShowValue(iconRect, value[0]);
                    }
                    else
                    {
                        GUI.Label(iconRect, "(none)");
                    }

                    BGEditorUtility.Vertical(() =>
                   {
                       //select path
                       if (BGEditorUtility.Button("Select"))
                       {
                           // The chosen path goes through AssignPath, so it gets the same load
                           // check as a dropped object.
                           loaderManager.ChosePath(control.AssetLoader, SupportedFileFormats, AssignPath);
                       }

                       //clear
                       if (value != null && value.Length != 0 || url != null)
                       {

                           // Storing null empties the cell, and the popup closes since its
                           // captured values are now stale.
                           if (BGEditorUtility.Button("Clear"))
                           {
                               context.SetLastUpdatedFieldId(field.Id);
                               control.SetStoredValue(entity.Index, null);
                               content.Close();
                           }
                       }


                       if (value != null && value.Length != 0)
                       {
                           //show resource info
                           BGEditorUtility.Label($"Resource type: {value.GetType().Name}");


                           //show file info
                           var absolutePath = BGEditorUtility.GetAbsolutePath(assetPath);
                           // File size and extension appear only when the asset path maps to a
                           // file that exists on disk.
                           if (File.Exists(absolutePath))
                           {
                               BGEditorUtility.Label($"File size: {ToStringSize(new FileInfo(absolutePath).Length)}");


                               var extension = Path.GetExtension(absolutePath);
                               if (!string.IsNullOrEmpty(extension))
                               {
                                   BGEditorUtility.Label($"Format: {extension}");
                               }
                           }

                           //ping object
                           if (BGEditorUtility.Button("Ping Asset"))
                           {
                               // Highlights only the first asset of the array in the editor.
                               EditorGUIUtility.PingObject(value[0]);
                           }
                       }

                       //loader section
                       using (BGUsingEditor.LabelWidth(48))
                       {
                           // The returned text is not assigned, so this row only displays the
                           // loader name.
                           EditorGUILayout.TextField("Loader: ", control.AssetLoader.Name, BGStyle.Editor_textField);
                       }

                   });

                });

                if (url != null)
                {
                    BGEditorUtility.Vertical(() =>
                    {
                        using (BGUsingEditor.LabelWidth(52))
                        {
                            EditorGUILayout.TextField("Value: ", url, BGStyle.Editor_textField);

                            // A path that resolved to no editor asset shows the attention line
                            // instead of an absolute path.
                            if (!string.IsNullOrEmpty(assetPath)) EditorGUILayout.TextField("Absolute: ", assetPath, BGStyle.Editor_textField);
                            else GUILayout.TextField("IAP: Application.isPlaying: no files - no absolute path", BGStyle.Attention);
                        }
                    });
                }

            });
        }

        private void LoadAndCheck(BGAssetLoaderManagerA loaderManager, BGAssetLoaderA loader, string path)
        {
            var assets = Load(loaderManager, loader, path);
            // Fails when the path yields null or an empty array, reporting the expected asset type
            // and the loader's type name.
            BGEditorUtility.ExitOkIf(assets == null || assets.Length == 0, bgs.BGFieldManagerUnityAssetArrayA_CanNotLoad, typeof(T), loader.GetType().Name);
        }

        /// <summary>
        /// Default loader for asset arrays ( all objects from path )
        /// </summary>
        public virtual T[] Load(BGAssetLoaderManagerA loaderManager, BGAssetLoaderA loader, string path)
        {
            // Virtual so subclasses can narrow what a path loads; the base takes every asset of
            // type T the loader returns.
            return loaderManager.TryToLoadAll<T>(path, loader);
        }

        #endregion BGFieldManagerA

        /// <summary>
        /// Units in ascending powers of 1024; from TB up the products need long literals, because
        /// 1024^4 overflows int while 1024^3 still fits.
        /// </summary>
        private static readonly KeyValuePair<long, string>[] dims = {
            new KeyValuePair<long,string>(1, " B"),
            new KeyValuePair<long,string>(1024, " KB"),
            new KeyValuePair<long,string>(1024*1024, " MB"),
            new KeyValuePair<long,string>(1024*1024*1024, " GB"),
            new KeyValuePair<long,string>(1024L*1024*1024*1024, " TB"),
            new KeyValuePair<long,string>(1024L*1024*1024*1024*1024, " PB"),
            new KeyValuePair<long,string>(1024L*1024*1024*1024*1024*1024, " EB"),
        };

        /// <summary>
        /// Convert number of bytes to the human readable value, like 100K or 20M...
        /// </summary>
        public static string ToStringSize(long value)
        {
            // Zero is printed bare, without a unit.
            if (value == 0) return "0";

            // Scans from the largest unit down, so the first match is the largest unit not above
            // the value.
            for (var i = dims.Length-1; i >= 0; i--)
            {
                var dim = dims[i];
                // "#.##" keeps at most two decimals and drops trailing zeros, e.g. 1536 gives "1.5
                // KB", 1024 gives "1 KB" and 500 gives "500 B".
                if (value >= dim.Key) return (value / (double)dim.Key).ToString("#.##") + dim.Value;
            }

            // Reached only for negative values, which are below the 1-byte unit.
            return bgs.BGFieldManagerUnityAssetA_To_Str_DefaultReal;
        }

        /// <summary>
        /// Display value preview
        /// </summary>
        protected virtual void ShowValue(Rect rect, T value)
        {
            // Default preview draws Unity's generated asset preview texture for the value.
            GUI.DrawTexture(rect, AssetPreview.GetAssetPreview(value));
        }

        #region AddNodeHandleror

        ///<inheritdoc cref="BGFieldManagerA"/>
        public override AddHandler GetAddHandler() => new BGFieldManagerUnityAssetA<T>.AddNodeHandler();
        #endregion
    }

    /// <summary>
    /// Manages editing AudioClips 
    /// </summary>
    public class BGFieldManagerUnityAudioClip : BGFieldManagerUnityAssetA<AudioClip>
    {
        /// <summary>
        /// Supported file formats
        /// </summary>
        public override string SupportedFileFormats { get { return bgs.BGFieldManagerUnityAudioClip_SupportedFileFormats; } }
    }
}
