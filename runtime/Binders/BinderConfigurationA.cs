using System;
using System.Collections.Generic;
using System.Reflection;

namespace BansheeGz.BGDatabase
{
    /// <summary>The classes a database binder binds: those with a text field (named BGIdProvider.BgId) holding the id of their row</summary>
    public abstract class BinderConfigurationA
    {
        private List<KeyValuePair<FieldInfo, Type>> types;

        /// <summary>Base class of the bound classes</summary>
        protected abstract Type BaseType { get; }

        /// <summary>The bound objects of a class</summary>
        public abstract UnityEngine.Object[] Find(Type type);

        /// <summary>Calls the action with each bound class and its id field</summary>
        public void ForEach(Action<FieldInfo, Type> action)
        {
            if (types == null)
            {
                types = new List<KeyValuePair<FieldInfo, Type>>();
                foreach (var type in BGUtil.GetAllSubTypes(BaseType))
                {
                    var field = FindIdField(type);
                    if (field != null) types.Add(new KeyValuePair<FieldInfo, Type>(field, type));
                }
            }
            foreach (var pair in types) action(pair.Key, pair.Value);
        }

        /// <summary>The text field holding the row id (null if the class has none)</summary>
        internal static FieldInfo FindIdField(Type type)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (; type != null; type = type.BaseType)
            {
                var field = type.GetField(BGIdProvider.BgId, flags);
                if (field != null && field.FieldType == typeof(string)) return field;
            }
            return null;
        }
    }
}
