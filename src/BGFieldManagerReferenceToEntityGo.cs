/*
 * Sets up editor handling for a field that references a BGEntityGo: the add handler's GUI shows an
 * error help box, and AddField creates a BGFieldReferenceToEntityGo with the given name on the
 * meta.
 */
using System;
using UnityEditor;

namespace BansheeGz.BGDatabase.Editor
{
    public class BGFieldManagerReferenceToEntityGo :
        BGFieldManagerReferenceA<BGEntityGo>
    {
        public override AddHandler GetAddHandler()
        {
            return new EntityGoAddHandler();
        }

        internal class EntityGoAddHandler : AddHandler
        {
            public override void OnGui(BGMetaEntity meta, Type fieldType)
            {
                BGEditorUtility.HelpBox(va.apa.rU(), MessageType.Error);
            }

            public override void AddField(BGMetaEntity meta, string name, Type fieldType)
            {
                new BGFieldReferenceToEntityGo(meta, name);
            }
        }
    }
}
