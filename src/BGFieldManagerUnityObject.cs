/*
 * Edits database fields that reference Unity objects by a stored path string, including objects
 * nested inside an asset file. Edit draws each entity's cell from LoadWithAttributes, which parses
 * the stored path into an AssetLocation and either loads the whole asset or searches that asset's
 * objects by name. A click opens the file popup or a sub-object chooser. Drag-and-drop and file
 * selection first ask CanBeAssigned whether to store the path directly or show the chooser. Each
 * stored-value change here is followed by CheckValue, and the add handler and OnConfigEdit set the
 * field's required type and subclass flag.
 */
using System;
using System.Collections.Generic;
using BansheeGz.BGDatabase;
using UnityEditor;
using UnityEngine;
using Object = UnityEngine.Object;


namespace BansheeGz.BGDatabase.Editor
{
   #region Field manager

   public class BGFieldManagerUnityObject : BGFieldManagerUnityAssetA<Object>
   {
      /// <summary>
      /// Passed to TypeField so that picking a class from the list can request a reset;
      /// OnConfigEdit calls its OnGui before drawing the type field.
      /// </summary>
      private readonly BGEditorUtility.ResetControl typeControl = new BGEditorUtility.ResetControl();

      /// <summary>
      /// The field whose type text is held in configValue; the text is refilled only when
      /// OnConfigEdit receives a different field instance, so typing survives repaints.
      /// </summary>
      private BGFieldUnityObject typedConfig;
      private string configValue;

      /// <summary>
      /// Collects a type name and subclass flag while a new field is being added; they are applied
      /// to the created field only when a type name was entered.
      /// </summary>
      private class UnityObjectAddHandler : BGFieldManagerUnityAssetA<Object>.abp
      {
         private string typeValue;
         private bool allowSubclasses;
         private readonly BGEditorUtility.ResetControl typeControl = new BGEditorUtility.ResetControl();

         /// <summary>
         /// Clears the typed name after the base call; the subclass flag keeps its last value.
         /// </summary>
         protected override void A()
         {
            base.A();
            typeValue = null;
         }

         public override void OnGui(BGMetaEntity meta, Type fieldType)
         {
            base.OnGui(meta, fieldType);
            typeControl.OnGui();
            using (BGUsingEditor.LabelWidth(130))
            {
               BGEditorUtility.Horizontal(TypeGui);
               // The subclass toggle is disabled without a type name, because the handler applies
               // the flag only together with a type.
               using (BGUsingEditor.DisableGUI(String.IsNullOrEmpty(typeValue)))
               {
                  BGEditorUtility.Toggle(va.apa.CD(), allowSubclasses, SetAllowSubclasses);
               }
            }
         }

         protected override void a()
         {
            // An empty name means no type restriction, so there is nothing to check; otherwise
            // CheckType throws if the name does not resolve to a UnityEngine.Object subclass.
            if (String.IsNullOrEmpty(typeValue)) return;

            CheckType(BGUtil.GetType(typeValue), typeValue);
         }

         protected override void A(BGAssetLoaderA.WithLoaderI fieldFieldA)
         {
            if (String.IsNullOrEmpty(typeValue)) return;

            // The created field is assumed to be a BGFieldUnityObject; the cast throws otherwise.
            var classField = (BGFieldUnityObject) fieldFieldA;
            classField.AssetType = BGUtil.GetType(typeValue);
            classField.AllowSubclasses = allowSubclasses;
         }

         private void TypeGui()
         {
            TypeField(typeControl, typeValue, SetType);
         }

         private void SetType(string o)
         {
            typeValue = o;
         }

         private void SetAllowSubclasses(bool o)
         {
            allowSubclasses = o;
         }
      }

      public BGFieldManagerUnityObject()
      {
      }

      public override string SupportedFileFormats
      {
         get { return va.apa.K(); }
      }

      /// <summary>
      /// Draws one entity's cell: resolves the stored value, chooses the button text, draws a
      /// not-loaded button or a button with preview, registers drag-and-drop on that button's rect,
      /// and opens a popup when the button is pressed.
      /// </summary>
      public override void Edit(BGEntityViewContext context, BGField field, BGEntity entity, BGFieldViewContext fieldContext)
      {
         BGFieldUnityObject fieldA = (BGFieldUnityObject)field;
         var loaderManager = BGAssetLoaderManagerA.GetShared(fieldA.AssetLoader);
         // BeforeEdit runs before any loading for this cell.
         loaderManager.BeforeEdit(fieldA.AssetLoader);
         string fieldValue = fieldA.GetStoredValue(entity.Index);
         BGObjectWithAttributes type = null;
         string text;
         if (!String.IsNullOrEmpty(fieldValue))
         {
            text = fieldValue;
            type = LoadWithAttributes(loaderManager, fieldA.AssetLoader, fieldValue);
            if (type != null)
            {
               text = loaderManager.GetButtonValue(text, type.obj, fieldA.AssetLoader);
               // For a sub-object, when the SubAssets editor preference equals 1, the button shows
               // the sub-asset path instead of the loader's button text.
               if (type.location.Location == BGFieldUnityObject.AssetLocationEnum.SubObject &&
                   BGEditorPrefs.SubAssets == 1)
               {
                  text = type.location.SubAssetPath;
               }

            }
         }
         else
         {
            text = va.apa.BZ();
         }

         Rect rect;
         var buttonPressed = false;
         // Missing or unloadable values get the not-loaded button; its rect is read right after so
         // drag-and-drop still has a target.
         if (type == null || type.obj == null)
         {
            buttonPressed = ShowNotLoadedButton(fieldValue, fieldContext);
            rect = GUILayoutUtility.GetLastRect();
         }
         else
         {
            BGEditorUtility.ButtonWithPreview(fieldContext, out rect, () =>
            {
               buttonPressed = GUILayout.Button(text, GetButtonStyle(type, fieldA, fieldContext), fieldContext.Options);
               rect = GUILayoutUtility.GetLastRect();
            }, previewRect =>
            {
               GUI.Label(new Rect(previewRect) {height = fieldContext.Height}, va.apa.K(), BGSpriteEditor.GetBackStyle());
               var paddedRect = BGEditorUtility.AddPadding(previewRect, 2);
               ShowValue(paddedRect, type.obj);
               // Dragging from the preview drags the containing asset when the value is a
               // sub-object, and the object itself otherwise.
               BGEditorUtility.DragStart(paddedRect, type.parentObject != null ? type.parentObject : type.obj);
               DetectMouseClick(type.obj, loaderManager, fieldValue, fieldA, entity, paddedRect);
            });
         }

         //Drag and drop
         BGEditorUtility.DragArea<Object>(rect, dropped => OnDragValue(context, fieldA, entity, dropped, loaderManager));

         // Drag-and-drop is registered on every pass; the popup code below runs only after a
         // click.
         if (!buttonPressed) return;

         //popup
         context.SetLastEditRequestEntityId(entity.Id, field.Id);
         Open(field, entity);

         // Values without a parent object (whole assets, empty or unloaded values) use the regular
         // popup; sub-objects reopen the chooser on their asset, passing the current sub-asset
         // path.
         if (type == null || type.obj == null || type.parentObject == null)
         {
            Popup(context, entity, fieldA, type==null? null : type.obj, fieldValue, loaderManager);
         }
         else
         {
            ShowSubObjectChooser(fieldA, loaderManager, entity, context, type.location.AssetPath, type.location.SubAssetPath);
         }
      }

      /// <summary>
      /// Empty paths give null. AssetFile locations load through the cached Load(path) with no
      /// parent object; other locations use the sub-object Load, which returns null when no object
      /// of that name is found.
      /// </summary>
      private BGObjectWithAttributes LoadWithAttributes(BGAssetLoaderManagerA loaderManager, BGAssetLoaderA loader, string path)
      {
         if (String.IsNullOrEmpty(path)) return null;
         BGFieldUnityObject.AssetLocation location = new BGFieldUnityObject.AssetLocation(path);
         var r = location.Location == BGFieldUnityObject.AssetLocationEnum.AssetFile
            ? new BGObjectWithAttributes(Load(loaderManager, loader, path), null, location)
            : Load(loaderManager, loader, location);
         return r;
      }

      protected override void OnDragValue(BGEntityViewContext context, BGFieldUnityAssetA<Object> field, BGEntity entity, Object obj, BGAssetLoaderManagerA loaderManager)
      {
         //Not allowed to drop scenes :(
         if (obj is SceneAsset)
         {
            BGEditorUtility.Exit(va.apa.bX());
         }

         var classField = (BGFieldUnityObject) field;

         //we need to process component or subAsset
         string assetPath = null;
         // A failure to resolve the path is reported with the loader's name and the exception
         // message.
         try
         {
            assetPath = loaderManager.ResolvePath(field.AssetLoader, obj);
         }
         catch (Exception e)
         {
            BGEditorUtility.Exit(va.apa.bx(), field.AssetLoader.Name, e.Message);
         }

         // CanBeAssigned returns null when the object fits the field's type. If the object is not
         // the main asset at its own asset path, it is stored as a SubObject location built from
         // the resolved path and the object's name; otherwise the resolved path is stored. Objects
         // that do not fit open the chooser on their asset instead.
         if (CanBeAssigned(classField, obj) == null)
         {
            //we can't store reference to subcomponent or object inside an asset. So going to store as is
            if (!Equals(AssetDatabase.LoadAssetAtPath<Object>(AssetDatabase.GetAssetPath(obj)), obj))
            {
               BGFieldUnityObject.AssetLocation location = new BGFieldUnityObject.AssetLocation(BGFieldUnityObject.AssetLocationEnum.SubObject, assetPath, obj.name);
               field.SetStoredValue(entity.Index, location.FullPath);
            }
            else
            {
               field.SetStoredValue(entity.Index, assetPath);
            }
            context.SetLastUpdatedFieldId(field.Id);
            CheckValue(loaderManager, field.AssetLoader, assetPath, classField);
            // GUIUtility.ExitGUI throws ExitGUIException, ending the current GUI pass after the
            // value has changed.
            GUIUtility.ExitGUI();
         }
         else
         {
            ShowSubObjectChooser(classField, loaderManager, entity, context, assetPath, null);
         }
      }

      /// <summary>
      /// When the chosen file loads as an object that does not fit the field's type, the chooser
      /// opens and the popup stays open. Otherwise, including when nothing loads, the path is
      /// stored, the popup closes and CheckValue reports the result.
      /// </summary>
      protected override void OnFileChosen(EditorWindow popup, BGEntityViewContext context, BGFieldUnityAssetA<Object> assetField, BGEntity entity, BGAssetLoaderManagerA loaderManager, string newPath)
      {
         var classField = (BGFieldUnityObject)assetField;
         //we need to process newObject
         var newObject = loaderManager.TryToLoad<Object>(newPath, assetField.AssetLoader);
         if (newObject != null)
         {
            if (CanBeAssigned(classField, newObject) != null)
            {
               //must be attachable/compatible
               ShowSubObjectChooser(classField, loaderManager, entity, context, newPath, null);
               return;
            }
         }

         context.SetLastUpdatedFieldId(assetField.Id);
         assetField.SetStoredValue(entity.Index, newPath);

         if (popup != null)
         {
            popup.Close();
         }
      
         CheckValue(loaderManager, classField.AssetLoader, newPath, classField);
      }


      /// <summary>
      /// Lists the matching objects found at an asset's path, lets the user pick one and stores it
      /// as a SubObject location made from the asset path and the picked object's name. It exits
      /// with a message when the asset does not load, has no representations or none of them match
      /// the type.
      /// </summary>
      private void ShowSubObjectChooser(BGFieldUnityObject typed, BGAssetLoaderManagerA loaderManager, BGEntity entity, BGEntityViewContext context, string assetPath, string subAssetPath)
      {
         var fieldType = typed.AssetType;

         //load target object
         var objTarget = loaderManager.TryToLoad<Object>(assetPath, typed.AssetLoader);

         BGEditorUtility.ExitIf(objTarget==null, va.apa.bY() + assetPath);

         //load target all subobjects
         var subObjects = AssetDatabase.LoadAllAssetRepresentationsAtPath(AssetDatabase.GetAssetPath(objTarget));

         BGEditorUtility.ExitIf(subObjects==null||subObjects.Length==0, va.apa.by());

         List<Object> result = new List<Object>();
         foreach (var subObject in subObjects)
         {
            // No type accepts everything; otherwise the type must match exactly, or be a subclass
            // when AllowSubclasses is set. For example, with AssetType Texture and AllowSubclasses
            // off, a Texture2D is skipped.
            if (fieldType == null ||
                fieldType == subObject.GetType() ||
                typed.AllowSubclasses && subObject.GetType().IsSubclassOf(fieldType))
            {
                  result.Add(subObject);
            }
         }

         BGEditorUtility.ExitIf(result.Count == 0,va.apa.bZ() +
                                                   (fieldType == null ? va.apa.bz() : fieldType.FullName));
         
         string value = typed.GetStoredValue(entity.Index);
         var actual = LoadWithAttributes(loaderManager, typed.AssetLoader, value);
         // Created once and shared by every popup redraw.
         var transferFocus = new BGTableFocusController.TransferFocus(true);

         BGUnityObjectChooser.Show(result, assetPath, subAssetPath, editorPopup =>
            {
               // The chooser's popup area reuses PopupGui with the currently stored value, so a
               // file can still be picked from it.
               PopupGui(context, typed, entity, actual == null ? null : actual.obj, value, loaderManager, editorPopup, transferFocus);
            },
            newObject =>
         {
            var newLocation = new BGFieldUnityObject.AssetLocation(BGFieldUnityObject.AssetLocationEnum.SubObject, assetPath, newObject.name);
            var newValue = newLocation.FullPath;

            //store value
            typed.SetStoredValue(entity.Index, newValue);
            context.SetLastUpdatedFieldId(typed.Id);

            CheckValue(loaderManager, typed.AssetLoader, newValue, typed);
         });
      }

      /// <summary>
      /// Empty paths return null without touching the cache. Otherwise the inherited cache is
      /// checked by loader and path, and the loaded result, including null, is added to it.
      /// </summary>
      public override Object Load(BGAssetLoaderManagerA loaderManager, BGAssetLoaderA loader, string path)
      {
         if (String.IsNullOrEmpty(path)) return null;
         Object result;
         if (cache.TryGet(path, loader, out result)) return result;
         result = loaderManager.TryToLoad<Object>(path, loader);

         cache.Add(loader, path, result);

         return result;
      }

      /// <summary>
      /// Pairs a loaded object with its containing asset and parsed location; parentObject is set
      /// only for sub-objects, and Edit and GetButtonStyle branch on it.
      /// </summary>
      public class BGObjectWithAttributes
      {
         public readonly Object obj;
         public readonly Object parentObject;
         public readonly BGFieldUnityObject.AssetLocation location;

         public BGObjectWithAttributes(Object obj, Object parentObject, BGFieldUnityObject.AssetLocation location)
         {
            this.obj = obj;
            this.parentObject = parentObject;
            this.location = location;
         }
      }

      /// <summary>
      /// Static, so it is shared by every instance of this manager; Load(location) reads it first.
      /// </summary>
      private static readonly BGUnityObjectCache cachedLoader = new BGUnityObjectCache();

      /// <summary>
      /// Looks up cachedLoader by the location's full path. On a miss it loads the asset at
      /// AssetPath, then scans everything loaded from that path for the first object whose name
      /// equals SubAssetPath exactly. With duplicate names the first one wins; it returns null when
      /// the asset does not load or no name matches.
      /// </summary>
      public BGObjectWithAttributes Load(BGAssetLoaderManagerA loaderManager, BGAssetLoaderA loader, BGFieldUnityObject.AssetLocation location)
      {
         var key = location.FullPath;

         BGObjectWithAttributes result;
         if (cachedLoader.TryGetValue(key, loader, out result)) return result;

         result = null;

         //load object
         var obj = loaderManager.TryToLoad<Object>(location.AssetPath, loader);
         if (obj != null)
         {
            var subObj = loaderManager.TryToLoadAll<Object>(location.AssetPath, loader);
            if (subObj != null)
               foreach (var o in subObj)
               {
                  if (String.Equals(o.name, location.SubAssetPath))
                  {
                     result = new BGObjectWithAttributes(o, obj, location);

                     // The found object goes into the inherited cache under the full path key.
                     cache.Add(loader, key, o);
                     break;
                  }
               }
         }

         return result;
      }

      protected override void CheckIfAvailable(BGAssetLoaderManagerA loaderManager, BGAssetLoaderA loader, string newPath)
      {
         // No field is passed, so the message falls back to the generic type text.
         CheckValue(loaderManager, loader, newPath, null);
      }
      private void CheckValue(BGAssetLoaderManagerA loaderManager, BGAssetLoaderA loader, string newPath, BGFieldUnityObject unityField)
      {
         //check new path
         var newValueObject = LoadWithAttributes(loaderManager, loader, newPath);
         // Reports when the new value loads nothing. The type text comes from the field's
         // AssetType, or a fallback when there is no field or no type, followed by the loader's
         // class name.
         BGEditorUtility.ExitOkIf(newValueObject == null || newValueObject.obj == null, va.apa.CA(), unityField == null || unityField.AssetType == null ? va.apa.Ca() : unityField.AssetType.FullName, loader.GetType().Name);
      }

      /// <summary>
      /// A null result means the object may be assigned; a string is the message explaining why
      /// not. Example: AssetType Texture and a Texture2D differ, so with AllowSubclasses off a
      /// message returns, and with it on IsSubclassOf is true and null returns. Equality is tested
      /// first because IsSubclassOf is false for the same type.
      /// </summary>
      protected override string CanBeAssigned(BGFieldUnityAssetA<Object> assetField, Object o)
      {
         var classField = (BGFieldUnityObject) assetField;
         var fieldType = classField.AssetType;

         //if no type specified - any component can be stored 
         if (fieldType == null) return null;

         if (fieldType != o.GetType())
         {
            if (!classField.AllowSubclasses)
               return va.apa.CB() + o.GetType().FullName + va.apa.Cb() + fieldType.FullName + va.apa.CC();
            if (!o.GetType().IsSubclassOf(fieldType))
               return va.apa.CB()+ o.GetType().FullName + va.apa.Cb()+ fieldType.FullName + va.apa.Cc();
         }

         return null;
      }


      /// <summary>
      /// Sub-objects get arrow styles, with invalid variants when the field rejects the object;
      /// fieldContext.Last chooses between the two variants. Whole-asset values use the overridden
      /// style method.
      /// </summary>
      protected GUIStyle GetButtonStyle(BGObjectWithAttributes value, BGFieldUnityAssetA<Object> assetField, BGFieldViewContext fieldContext)
      {
         if (value.parentObject != null)
         {
            if (!((BGFieldUnityObject) assetField).CanBeAssigned(value.obj))
            {
               return fieldContext.Last ? BGStyle.CellButtonWithArrowInvalid : BGStyle.CellButtonWithArrowInvalidLB;
            }

            return fieldContext.Last ? BGStyle.CellButtonWithArrow : BGStyle.CellButtonWithArrowLB;
         }

         return GetButtonStyle(value.obj, assetField, fieldContext);
      }

      protected override GUIStyle GetButtonStyle(Object value, BGFieldUnityAssetA<Object> assetField,
         BGFieldViewContext fieldContext)
      {
         if (!((BGFieldUnityObject) assetField).CanBeAssigned(value))
         {
            return fieldContext.Last ? BGStyle.CellButtonInvalid : BGStyle.CellButtonInvalidLB;
         }

         return base.GetButtonStyle(value, assetField, fieldContext);
      }

      protected override void OnConfigEdit(BGFieldUnityAssetA<Object> typed)
      {
         var classField = (BGFieldUnityObject) typed;
         // ReferenceEquals ensures only a switch to another field overwrites the text being
         // edited.
         if (!ReferenceEquals(typedConfig, classField))
         {
            typedConfig = classField;
            configValue = typedConfig.AssetType == null ? va.apa.K() : typedConfig.AssetType.FullName;
         }

         typeControl.OnGui();

         //type itself
         BGEditorUtility.Horizontal(() =>
         {
            TypeField(typeControl, configValue, o => configValue = o);

            // Applying empty text removes the type restriction. Otherwise the name is resolved and
            // checked inside CatchException; a true result leaves AssetType unchanged and skips
            // the confirmation.
            if (BGEditorUtility.Button(va.apa.Kn(), 60))
            {
               if (String.IsNullOrEmpty(configValue))
               {
                  classField.AssetType = null;
               }
               else
               {
                  var typeToSetup = BGUtil.GetType(configValue);

                  if (!BGEditorUtility.CatchException(() => CheckType(typeToSetup, configValue)))
                  {
                     classField.AssetType = typeToSetup;
                  }
                  else return;
               }
               BGEditorUtility.ExitOk(va.apa.KO());
            }
         });

         //allow subclasses
         classField.AllowSubclasses = EditorGUILayout.Toggle(new GUIContent(va.apa.CD(), va.apa.Cd()),
            classField.AllowSubclasses, BGStyle.Editor_Toggle);
      }

      /// <summary>
      /// Because IsSubclassOf excludes the type itself, the name of UnityEngine.Object is rejected
      /// as well.
      /// </summary>
      public static void CheckType(Type type, string typeName)
      {
         if (type == null) throw new BGException(va.apa.CE(), typeName);
         if (!type.IsSubclassOf(typeof(Object)))
            throw new BGException(va.apa.Ce(), typeName);
      }

      public override BGFieldManagerA.AddHandler GetAddHandler()
      {
         return new UnityObjectAddHandler();
      }

      /// <summary>
      /// Text edits go straight to onChange. The button opens a class list whose selection sends
      /// the type's FullName to onChange and requests a reset on resetControl when one is given.
      /// </summary>
      internal static void TypeField(BGEditorUtility.ResetControl resetControl, string typeName, Action<string> onChange)
      {
         using (BGUsingEditor.LabelWidth(130))
         {
            BGEditorUtility.TextField(new GUIContent(va.apa.CF(), va.apa.Cf()), typeName,
               onChange);
         }
         if (!BGEditorUtility.Button(va.apa.CG(), 60)) return;
         BGFieldManagerUnityObjectRuntimeClasses.Show(type=>
         {
            onChange(type.FullName);
            resetControl?.RequestReset();
         }, typeName);
      }
   }

   #endregion
}
