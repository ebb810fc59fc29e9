/*
 * Coded field whose values are objects, adding one setting, ObjectType, to the base's settings
 * record: WriteSettings copies it in and ReadSettings copies it back, so both must use the same
 * CodedSettings member.
 */
using System;

namespace BansheeGz.BGDatabase
{
    /// <summary>Objects computed by the user's class; ObjectType names the objects' class</summary>
    [FieldDescriptor(Name = "codedObject", Folder = "Coded", ManagerType = "BansheeGz.BGDatabase.Editor.BGFieldManagerCodedObject")]
    public class BGFieldCodedObject : BGFieldCodedA<object>
    {
        private string objectType;

        public BGFieldCodedObject(BGMetaEntity meta, string name, Type delegateType) : base(meta, name, delegateType)
        {
        }

        public BGFieldCodedObject(BGMetaEntity meta, BGId id, string name) : base(meta, id, name)
        {
        }

        public string ObjectType
        {
            get { return objectType; }
            // Changed through ChangeSetting, while ReadSettings below assigns the field directly.
            set { ChangeSetting(ref objectType, value); }
        }

        /// <summary>
        /// Returns the same settings object it received, now carrying ObjectType.
        /// </summary>
        protected override CodedSettings WriteSettings(CodedSettings settings)
        {
            settings.ObjectType = objectType;
            return settings;
        }

        protected override void ReadSettings(CodedSettings settings)
        {
            objectType = settings.ObjectType;
        }
    }
}
