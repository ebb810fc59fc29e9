/*
 * Lets a list-of-assets field be edited one item at a time by copying its stored paths into a
 * private repository whose single meta has one row per list item and one string field. That field
 * is a sprite field when the list holds sprites and an object field otherwise, so the regular
 * single-value manager can edit each row. Every add, delete, update, reorder or batch in that
 * private meta rebuilds the whole path list and writes it back to the real field. Dispose must be
 * called to detach these listeners and clear the private repository.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using BansheeGz.BGDatabase.Editor.Language.Lang;
using UnityEditor;
using UnityEngine;
using Debug = UnityEngine.Debug;
using Object = UnityEngine.Object;

namespace BansheeGz.BGDatabase.Editor {
    /// <summary>
    /// Provider, Button, New, Delete and ProcessAddArea are the operations a list view calls to
    /// show and change the items.
    /// </summary>
    public class BGUnityObjectListManager : IDisposable {
        
        private readonly BGFieldUnityObjectList field;
        private readonly BGEntity entity;
        /// <summary>
        /// Holds the row values in the private repository; it is also cast to
        /// BGStorable&lt;string&gt; to read and write paths by row index.
        /// </summary>
        private readonly BGField dummyField;
        /// <summary>
        /// The manager found for the private field's type, used to draw and edit each row.
        /// </summary>
        private readonly BGFieldManagerA manager;
        /// <summary>
        /// Row editing always runs in table mode.
        /// </summary>
        private readonly BGEntityViewContext context = new BGEntityViewContext(BGEntityViewContext.ModeEnum.Table);
        private readonly BGAssetLoaderManagerA loaderManager;

        public BGUnityObjectListManager(BGFieldUnityObjectList field, BGEntity entity) {
            this.field = field;
            this.entity = entity;
            loaderManager = BGAssetLoaderManagerA.GetShared(field.AssetLoader);
            //dummy stuff
            BGRepo dummyRepo = new BGRepo();
            BGMetaRow dummyMeta = new BGMetaRow(dummyRepo, "dummyMeta") {EmptyName = true};
            // Sprite lists use a sprite field, so sprite locations inside textures and atlases
            // keep working; any other list uses an object field that copies the asset type and
            // subclass rule.
            if (field.AssetType == typeof(Sprite))
                dummyField = new BGFieldUnitySprite(dummyMeta, "value") {
                    AssetLoader = field.AssetLoader
                };
            else {
                BGFieldUnityObject f = new BGFieldUnityObject(dummyMeta, "value") {
                    AssetLoader = field.AssetLoader
                };
                BGFieldUnityObject fieldUnityObject = f;
                // A null asset type leaves the object field's own default in place.
                if (field.AssetType != null) fieldUnityObject.AssetType = field.AssetType;
                fieldUnityObject.AllowSubclasses = field.AllowSubclasses;
                dummyField = fieldUnityObject;
            }

            manager = BGFieldManagerA.GetManager(dummyField.GetType(), true);
            //fill value
            List<string> list = field.GetStoredValue(entity.Index);
            // Each stored path becomes one row in list order, so row index i holds list item i.
            if (list != null && list.Count > 0) {
                BGStorable<string> dummyStorable = (BGStorable<string>) this.dummyField;
                foreach (string s in list) {
                    BGEntity row = dummyMeta.NewEntity();
                    dummyStorable.SetStoredValue(row.Index, s);
                }
            }

            //add listeners
            dummyField.Meta.AnyEntityAdded += EntityAdded;
            dummyField.Meta.AnyEntityDeleted += EntityDeleted;
            dummyField.Meta.AnyEntityUpdated += EntityUpdated;
            dummyField.Meta.EntitiesOrderChanged += OrderChanged;
            //listen to batch as well
            dummyField.Repo.Events.OnBatchUpdate += BatchCompleted;
            //events them on
            dummyRepo.Events.On = true;
        }

        /// <summary>
        /// Reused buffer filled by Provider on each call.
        /// </summary>
        private readonly List<BGEntity> data = new List<BGEntity>();
        private void OrderChanged(object sender, BGEventArgsEntitiesOrder e) {
            ProcessUpdate();
        }

        private void BatchCompleted(object sender, BGEventArgsBatch e) {
            ProcessUpdate();
        }

        private void EntityUpdated(object sender, BGEventArgsAnyEntity e) {
            ProcessUpdate();
        }

        private void EntityDeleted(object sender, BGEventArgsAnyEntity e) {
            ProcessUpdate();
        }

        private void EntityAdded(object sender, BGEventArgsAnyEntity e) {
            ProcessUpdate();
        }

        /// <summary>
        /// Detaches the same five handlers attached in the constructor, then clears the private
        /// repository.
        /// </summary>
        public void Dispose() {
            dummyField.Meta.AnyEntityAdded -= EntityAdded;
            dummyField.Meta.AnyEntityDeleted -= EntityDeleted;
            dummyField.Meta.AnyEntityUpdated -= EntityUpdated;
            dummyField.Meta.EntitiesOrderChanged -= OrderChanged;
            dummyField.Repo.Events.OnBatchUpdate -= BatchCompleted;
            dummyField.Repo.Clear();
        }

        /// <summary>
        /// Rebuilds the list from rows 0 to count - 1, relying on row index matching list order;
        /// for example three rows give a new three-item list that replaces the stored value at this
        /// entity's index.
        /// </summary>
        private void ProcessUpdate() {
            int count = dummyField.Meta.CountEntities;
            List<string> result = new List<string>(count);
            BGStorable<string> dummy = (BGStorable<string>) dummyField;
            for (int i = 0; i < count; i++) result.Add(dummy.GetStoredValue(i));
            field.SetStoredValue(entity.Index, result);
            //tell everyone to repaint
            BGRepoWindow.RepaintInstance();
        }


        public List<BGEntity> Provider() {
            // Finds all rows of the private meta, with no filter, into the shared buffer.
            dummyField.Meta.FindEntities(null, data);
            return data;
        }

        public void Button(BGFieldViewContext context, BGEntity row) {
            // Each row is edited with the single-value manager, using the private field and the
            // list view's field context.
            manager.Edit(this.context, dummyField, row, context);
        }

        public void ProcessAddArea() {
            GUILayout.Space(8);
            Texture2D tex = BGBinaryResources.BGDragHere.Texture;
            // The drop area is the drag image width plus 20 pixels wide and 16 pixels high, with
            // the image drawn 10 pixels in from the left.
            Rect area = GUILayoutUtility.GetRect(tex.width + 20, 16);
            GUI.Box(area, BGLanguageEditorLite.Common_Asset, BGStyle.TableName);
            GUI.DrawTexture(new Rect(area) {x = area.x + 10, width = tex.width}, tex);
            BGEditorUtility.DragAreaMulti<Object>(area, Drag);
        }

        private string AssetTypeName() {
            return field.AssetType == null ? BGLanguageEditorLite.Common_Asset : field.AssetType.FullName;
        }

        /// <summary>
        /// Returns null when the object is accepted and otherwise a reason. With no asset type any
        /// object passes; an exact type match passes; a different type passes only when subclasses
        /// are allowed and the object's type derives from the asset type, so a Texture2D passes for
        /// a Texture list only with AllowSubclasses set.
        /// </summary>
        internal string EvaluateObject(Object o) {
            Type type = field.AssetType;
            if (type == null) return null;
            if (type != o.GetType()) {
                if(!field.AllowSubclasses)
                    return $"{BGLanguageEditorLite.Common_Type}{o.GetType().FullName} {BGLanguageEditorLite.Common_IsNotOf}{type.FullName} {BGLanguageEditorLite.Common_AllowSubclassesNotAllowed}";
                if(!o.GetType().IsSubclassOf(type))
                    return $"{BGLanguageEditorLite.Common_Type}{o.GetType().FullName} {BGLanguageEditorLite.Common_IsInvalidSubclassesOf}{type.FullName}";
            }
            return null;
        }

        /// <summary>
        /// Accepts a path only if the row manager can load an asset from it through the list's
        /// loader; managers of other kinds throw.
        /// </summary>
        private string EvaluateString(string path) {
            switch (manager) {
                case BGFieldManagerUnityObject typed1:
                    if (typed1.Load(loaderManager, field.AssetLoader, path) == null)
                        return $"{BGLanguageEditorLite.Common_AssetFromLoaderNotLoaded}{field.AssetLoader.GetType().Name} {BGLanguageEditorLite.Common_SkippedItem}";
                    break;
                case BGFieldManagerUnitySprite typed:
                    if (typed.Load(loaderManager, field.AssetLoader, path) == null)
                        return $"{BGLanguageEditorLite.Common_AssetFromLoaderNotLoaded}{field.AssetLoader.GetType().Name} {BGLanguageEditorLite.Common_SkippedItem}";
                    break;
                default:
                    throw new Exception($"{BGLanguageEditorLite.Common_Unsupported}{manager.GetType().FullName}");
            }

            return null;
        }


        private void Drag(List<Object> objects) {
            // Sprite lists do not accept drops here and only show an info message.
            if (field.AssetType == typeof(Sprite)) {
                BGEditorUtility.ShowInfo(
                    BGLanguageEditorLite.Common_DragAndDropForSprite, true);
                return;
            }

            // Each dropped object must pass the type check, path resolution and a trial load, or
            // it is counted as skipped.
            int skipped = 0;
            List<string> tmp = new List<string>();
            foreach (Object o in objects) {
                if (EvaluateObject(o) != null) {
                    skipped++;
                    continue;
                }

                string path = null;
                try {
                    path = loaderManager.ResolvePath(field.AssetLoader, o);
                }
                catch (Exception e) {
                    // A failure to resolve a path is logged and counts as a skipped item instead
                    // of stopping the whole drop.
                    Debug.LogException(e);
                    skipped++;
                    continue;
                }

                if (EvaluateString(path) != null) {
                    skipped++;
                    continue;
                }

                tmp.Add(path);
            }

            if (tmp.Count > 0) {
                BGStorable<string> dummy = (BGStorable<string>) dummyField;
                // All accepted paths are added as new rows inside one batch, and BatchCompleted
                // listens for batch updates to rewrite the stored list.
                dummyField.Meta.Repo.Events.Batch(() => {
                    foreach (string path in tmp) {
                        BGEntity row = dummyField.Meta.NewEntity();
                        dummy.SetStoredValue(row.Index, path);
                    }
                });
            }

            // Skipped items are reported once, with their count, the loader's name and the
            // expected asset type.
            if (skipped > 0)
                BGEditorUtility.ShowInfo(
                    $"{skipped} {BGLanguageEditorLite.Common_Items} {BGLanguageEditorLite.Common_HasBeenSkipped} {field.AssetLoader.Name} {BGLanguageEditorLite.Common_ForbiddanceReasons} {AssetTypeName()}.",
                    true);
        }

        /// <summary>
        /// A new row starts with no stored path; adding it triggers EntityAdded, which writes the
        /// longer list back.
        /// </summary>
        public BGEntity New() => dummyField.Meta.NewEntity();

        public void Delete(BGEntity val) {
            // Deleting a row fires EntityDeleted, which rebuilds the stored list without that
            // item.
            val.Delete();
        }
    }
}
