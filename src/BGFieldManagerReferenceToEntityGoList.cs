/*
 * Sets up editor handling for a field that holds a list of BGEntityGo: the add handler's GUI shows
 * an error help box, and AddField creates a BGFieldReferenceToEntityGoList with the given name on
 * the meta.
 */
using System;
using System.Collections.Generic;
using UnityEditor;

namespace BansheeGz.BGDatabase.Editor
{
    public class BGFieldManagerReferenceToEntityGoList :
        BGFieldManagerReferenceA<List<BGEntityGo>>
    {
        public override AddHandler GetAddHandler()
        {
            return new EntityGoListAddHandler();
        }

        internal class EntityGoListAddHandler : AddHandler
        {
            public override void OnGui(BGMetaEntity meta, Type fieldType)
            {
                BGEditorUtility.HelpBox(va.apa.ru(), MessageType.Error);
            }

            public override void AddField(BGMetaEntity meta, string name, Type fieldType)
            {
                new BGFieldReferenceToEntityGoList(meta, name);
            }
        }
    }
}
