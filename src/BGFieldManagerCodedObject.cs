/*
 * Editor manager for coded object fields; besides the delegate class, its settings popup edits the
 * class name of the stored object.
 */
using System;
using BansheeGz.BGDatabase;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
    public class BGFieldManagerCodedObject:BGFieldManagerCodedA<object> {
        
        protected override void NewField(BGMetaEntity meta, string name, Type delegateType) =>  
            new BGFieldCodedObject (meta, name, delegateType);
        
        /// <summary>
        /// Shown below the delegate row in the field settings popup; each text change is written
        /// directly to the field's ObjectType.
        /// </summary>
        protected override void OnConfigEdit(BGFieldCodedA<object> typed)
        {
            var fieldObject = (BGFieldCodedObject) typed;
            BGEditorUtility.TextField(
                new GUIContent("object type",
                    "Name of the class of stored object. We are using Activator.CreateInstance for object creation, so at the moment there must be a default constructor (parametrless) visible at this moment, since GUID is called on component's 'start' event"),
                fieldObject.ObjectType, s => fieldObject.ObjectType = s);
        }
    }
    
}
