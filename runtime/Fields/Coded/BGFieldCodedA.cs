/*
 * Computes each row's value by calling a user class that implements BGCodedFieldDelegateI<T>,
 * never by storing it. The field names a default class, kept in its JSON config and created on
 * first use. A row may name its own class in its stored BGFieldCodedValue, and that class then
 * takes over. Writes through the indexer always throw, and the only stored form saved per row is
 * that class name.
 */
using System;
using UnityEngine;

namespace BansheeGz.BGDatabase
{
    /// <summary>
    /// A field whose values are computed by the user's class (BGCodedFieldDelegateI): the row's own delegate class if it has one,
    /// otherwise the field's (DelegateClass). It stores the rows' delegate classes only.
    /// </summary>
    public abstract class BGFieldCodedA<T> : BGFieldStoredA<T, BGFieldCodedValue>, BGFieldCodedI
    {
        private string delegateClass;
        /// <summary>
        /// Cached instance of delegateClass. It is cleared whenever the class name changes, so the
        /// next read creates it again.
        /// </summary>
        private object delegateInstance;

        protected BGFieldCodedA(BGMetaEntity meta, string name, Type delegateType) : base(meta, name)
        {
            // Only the type's full name is kept, and it is resolved later through BGUtil.GetType.
            delegateClass = delegateType?.FullName;
        }

        protected BGFieldCodedA(BGMetaEntity meta, BGId id, string name) : base(meta, id, name)
        {
        }

        public override bool ReadOnly
        {
            get { return true; }
        }

        public string DelegateClass
        {
            get { return delegateClass; }
            set
            {
                if (string.Equals(delegateClass, value)) return;
                delegateClass = value;
                delegateInstance = null;
                FireStructureChange();
            }
        }

        public object DelegateInstance
        {
            get
            {
                // Created on first use and reused after that; an empty class name leaves it null.
                if (delegateInstance == null && !string.IsNullOrEmpty(delegateClass)) delegateInstance = CreateDelegate(delegateClass);
                return delegateInstance;
            }
        }

        /// <summary>The computed value (default if there is no delegate)</summary>
        public override T this[int entityIndex]
        {
            get
            {
                var rowClass = GetStoredValue(entityIndex)?.DelegateClass;
                // A row's class is resolved through CreateDelegate on every read, while the
                // field's class is cached. The cast holds because DelegateInstance is only set by
                // CreateDelegate.
                var codedDelegate = string.IsNullOrEmpty(rowClass) ? (BGCodedFieldDelegateI<T>)DelegateInstance : CreateDelegate(rowClass);
                // With no delegate at all, the result is default, e.g. false for BGFieldCodedBool.
                return codedDelegate == null ? default : codedDelegate.Get(this, Meta[entityIndex]);
            }
            set { throw new BGException("Field [{0}] is computed by code: its values can not be set", FullName); }
        }

        public override void FromString(int entityIndex, string value)
        {
            // Binds the parsed value to its row, unlike StoredFromString, which passes no row.
            SetStoredValue(entityIndex, value == null ? null : new BGFieldCodedValue(this, Meta[entityIndex], value));
        }

        public override string ConfigToString()
        {
            return JsonUtility.ToJson(WriteSettings(new CodedSettings { DelegateClass = delegateClass }));
        }

        public override void ConfigFromString(string config)
        {
            var settings = string.IsNullOrEmpty(config) ? new CodedSettings() : JsonUtility.FromJson<CodedSettings>(config);
            delegateClass = settings.DelegateClass;
            // Reset here so a changed class name takes effect on the next read.
            delegateInstance = null;
            ReadSettings(settings);
        }

        protected virtual CodedSettings WriteSettings(CodedSettings settings)
        {
            return settings;
        }

        protected virtual void ReadSettings(CodedSettings settings)
        {
        }

        protected override T FromStored(BGFieldCodedValue value)
        {
            throw new BGException("Field [{0}]: coded values are computed by row", FullName);
        }

        protected override BGFieldCodedValue ToStored(T value)
        {
            throw new BGException("Field [{0}] is computed by code: its values can not be set", FullName);
        }

        protected override string StoredToString(BGFieldCodedValue value)
        {
            return value.DelegateClass;
        }

        protected override BGFieldCodedValue StoredFromString(string value)
        {
            return new BGFieldCodedValue(this, null, value);
        }

        private static BGCodedFieldDelegateI<T> CreateDelegate(string className)
        {
            var type = BGUtil.GetType(className);
            // Throws with a message when the name resolves to nothing, or to a class without the
            // interface for this T; for example, a BGFieldCodedFloat needs
            // BGCodedFieldDelegateI<float>.
            BGException.ThrowIf(type == null || !typeof(BGCodedFieldDelegateI<T>).IsAssignableFrom(type), "Class [{0}] is not found or does not implement {1}",
                className, typeof(BGCodedFieldDelegateI<T>).Name);
            return BGUtil.Create<BGCodedFieldDelegateI<T>>(type);
        }

        /// <summary>Settings of coded fields</summary>
        [Serializable]
        protected class CodedSettings
        {
            public string DelegateClass;
            public string ObjectType;
        }
    }
}
