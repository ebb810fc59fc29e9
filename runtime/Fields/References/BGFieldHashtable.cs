using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace BansheeGz.BGDatabase
{
    /// <summary>
    /// Hashtables whose keys and values are values of two field types (with their settings), chosen when the field is created.
    /// Keys and values are saved in those fields' text forms.
    /// </summary>
    [FieldDescriptor(Name = "hashtable", Folder = "Reference", ManagerType = "BansheeGz.BGDatabase.Editor.BGFieldManagerHashtable")]
    public class BGFieldHashtable : BGFieldHashtableContract
    {
        private Settings settings = new Settings();
        private BGField keyDelegate;
        private BGField valueDelegate;

        public BGFieldHashtable(BGMetaEntity meta, string name, BGField keyField, BGField valueField) : base(meta, name)
        {
            if (keyField != null && valueField != null && IsFieldSupportedAsKey(keyField.GetType()) && IsFieldSupportedAsValue(valueField.GetType()))
            {
                settings = new Settings
                {
                    KeyType = keyField.GetType().FullName, KeyConfig = keyField.ConfigToString(), ValueType = valueField.GetType().FullName,
                    ValueConfig = valueField.ConfigToString()
                };
                return;
            }
            Delete();
            throw new BGException("Hashtable [{0}]: key field [{1}] or value field [{2}] is not supported", name, keyField?.GetType().Name, valueField?.GetType().Name);
        }

        public BGFieldHashtable(BGMetaEntity meta, BGId id, string name) : base(meta, id, name)
        {
        }

        /// <summary>Field types that can hold keys: plain values and texts</summary>
        public static Predicate<Type> IsFieldSupportedAsKey
        {
            get { return type => typeof(BGStructI).IsAssignableFrom(type) || typeof(BGFieldStringAContract).IsAssignableFrom(type); }
        }

        /// <summary>Field types that can hold values: those of keys, nullable values and lists</summary>
        public static Predicate<Type> IsFieldSupportedAsValue
        {
            get { return type => IsFieldSupportedAsKey(type) || typeof(BGStructNullableI).IsAssignableFrom(type) || typeof(BGListI).IsAssignableFrom(type); }
        }

        /// <summary>Whether the entry (keyValue, valueValue) fits the key and value fields</summary>
        public static bool IsSupported(BGField key, BGField value, object keyValue, object valueValue)
        {
            return keyValue != null && valueValue != null && key.ValueType.IsInstanceOfType(keyValue) && value.ValueType.IsInstanceOfType(valueValue);
        }

        /// <summary>New fields of the key and value types (in a table of their own with one row), to hold and edit a key and a value</summary>
        public void CreateKeyValueDelegates(out BGField key, out BGField value)
        {
            var meta = new BGMetaRow(new BGRepo(), "Hashtable") { EmptyName = true };
            key = Create(meta, "Key", settings.KeyType, settings.KeyConfig);
            value = Create(meta, "Value", settings.ValueType, settings.ValueConfig);
            meta.NewEntity();
        }

        public override string ConfigToString()
        {
            return JsonUtility.ToJson(settings);
        }

        public override void ConfigFromString(string config)
        {
            settings = string.IsNullOrEmpty(config) ? new Settings() : JsonUtility.FromJson<Settings>(config);
            keyDelegate = null;
        }

        /// <summary>Keys and values in turn, each in its field's text form, ordered by key</summary>
        protected override string ConvertToString(Hashtable value)
        {
            var entries = new SortedDictionary<string, string>(StringComparer.Ordinal);
            foreach (DictionaryEntry entry in value) entries[ToText(KeyDelegate, entry.Key)] = ToText(valueDelegate, entry.Value);
            var texts = new List<string>();
            foreach (var entry in entries)
            {
                texts.Add(entry.Key);
                texts.Add(entry.Value);
            }
            return BGFieldConvert.ListToString(texts);
        }

        protected override Hashtable ConvertFromString(string value)
        {
            var texts = BGFieldConvert.ListFromString<string>(value);
            var result = new Hashtable();
            for (var i = 0; i + 1 < texts.Count; i += 2) result[FromText(KeyDelegate, texts[i])] = FromText(valueDelegate, texts[i + 1]);
            return result;
        }

        private BGField KeyDelegate
        {
            get
            {
                if (keyDelegate == null) CreateKeyValueDelegates(out keyDelegate, out valueDelegate);
                return keyDelegate;
            }
        }

        private static BGField Create(BGMetaEntity meta, string name, string type, string config)
        {
            return BGField.Create(meta, type, BGId.NewId, name, config);
        }

        private static string ToText(BGField field, object value)
        {
            field.SetValue(0, value);
            return field.ToString(0);
        }

        private static object FromText(BGField field, string text)
        {
            field.FromString(0, text);
            return field.GetValue(0);
        }

        [Serializable]
        private class Settings
        {
            public string KeyType;
            public string KeyConfig;
            public string ValueType;
            public string ValueConfig;
        }
    }
}
