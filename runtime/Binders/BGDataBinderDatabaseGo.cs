using System;
using System.Reflection;
using UnityEngine;

namespace BansheeGz.BGDatabase
{
    /// <summary>Binds every MonoBehaviour in the scene that holds a row id (see BinderConfigurationA) to its row: members to fields of the same name</summary>
    public class BGDataBinderDatabaseGo : BGDataBinderGoA
    {
        public static readonly BinderConfigurationA BinderConfigMB = new MonoBehaviourConfiguration();

        /// <summary>The row id held by the object (empty if it has none); field caches the id field between calls</summary>
        public static BGId GetId(UnityEngine.Object holder, ref FieldInfo field)
        {
            if (field == null || !field.DeclaringType.IsInstanceOfType(holder)) field = BinderConfigurationA.FindIdField(holder.GetType());
            return field != null && BGId.TryParse(field.GetValue(holder) as string, out var id) ? id : BGId.Empty;
        }

        protected override string FindError()
        {
            return null;
        }

        protected override void BindInternal()
        {
            BinderConfigMB.ForEach((idField, type) =>
            {
                foreach (var holder in BinderConfigMB.Find(type))
                {
                    var entity = BGRepo.I.GetEntity(GetId(holder, ref idField));
                    if (entity != null) BGDBAutoMapRegistry.Instance.GetAutoMappedConfig(entity.Meta, type, true).Bind(entity, holder, false, null);
                }
            });
        }

        private sealed class MonoBehaviourConfiguration : BinderConfigurationA
        {
            protected override Type BaseType
            {
                get { return typeof(MonoBehaviour); }
            }

            public override UnityEngine.Object[] Find(Type type)
            {
                return FindObjectsOfType(type);
            }
        }
    }
}
