/*
 * Edits a field that maps an id to a list of scene objects. It reuses the single-object field's
 * Edit with its own label and a callback that pings and selects the first resolved object, doing
 * nothing when the list is null or empty.
 */
using System;
using System.Collections.Generic;
using UnityEditor;

namespace BansheeGz.BGDatabase.Editor
{
    public class BGFieldManagerReferenceToUnityObjectList :
        BGFieldManagerReferenceA<List<BGWithId>>
    {
        public override bool CanReceiveKeyboardFocus => false;

        public override void Edit(BGEntityViewContext context, BGField field, BGEntity entity,
            BGFieldViewContext fieldContext)
        {
            var referenceToUnityObject = (BGFieldReferenceToUnityObjectList)field;
            var storedValue = referenceToUnityObject.GetStoredValue(entity.Index);
            var value = referenceToUnityObject[entity.Index];
            BGFieldManagerReferenceToUnityObject.Edit(referenceToUnityObject, entity, fieldContext, storedValue, value, GetLabel(storedValue, value), () =>
            {
                if (value == null || value.Count == 0) return;
                EditorGUIUtility.PingObject(value[0].gameObject);
                Selection.activeGameObject = value[0].gameObject;
            });
        }

        /// <summary>
        /// An empty id gets one fixed text. Otherwise the label is a prefix, then the object count
        /// (or another fixed text when targets is null), then a separator and the id, for example a
        /// count of 2 followed by the id.
        /// </summary>
        private string GetLabel(BGId id, List<BGWithId> targets)
        {
            if (id.IsEmpty) return va.apa.K();
            var c = va.apa.BE();
            string d;
            if (targets != null)
                d = (targets.Count.ToString() ?? va.apa.K());
            else
                d = va.apa.cM();

            return c + d + va.apa.CV() + id;
        }
    }
}
