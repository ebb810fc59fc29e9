/*
 * Handles fields whose values are lists of enum members, stored as List<T> of their numeric
 * values. Unlike the single-value base, the config is JSON made by JsonUtility carrying both the
 * enum type name and the list mode, so ConfigToString and ConfigFromString must stay in step with
 * the private Settings class. Conversions use ConvertAll, giving a new list each way.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BansheeGz.BGDatabase
{
    /// <summary>A field of lists of enum values stored as numbers of type T; the settings hold the enum type's name and the edit mode</summary>
    public abstract class BGFieldEnumListA<T> : BGFieldEnumStoredA<List<Enum>, List<T>, T> where T : struct
    {
        private BGFieldEnumListModeEnum mode;

        protected BGFieldEnumListA(BGMetaEntity meta, string name, Type enumType) : base(meta, name, enumType)
        {
        }

        protected BGFieldEnumListA(BGMetaEntity meta, BGId id, string name) : base(meta, id, name)
        {
        }

        public BGFieldEnumListModeEnum Mode
        {
            get { return mode; }
            // Changed through ChangeSetting, while ConfigFromString assigns it directly.
            set { ChangeSetting(ref mode, value); }
        }

        public override string ConfigToString()
        {
            return JsonUtility.ToJson(new Settings { EnumType = enumType.Name, Mode = mode });
        }

        public override void ConfigFromString(string config)
        {
            // A null or empty config gives default settings: a null enum type name and the mode's
            // default value.
            var settings = string.IsNullOrEmpty(config) ? new Settings() : JsonUtility.FromJson<Settings>(config);
            enumType.Name = settings.EnumType;
            mode = settings.Mode;
        }

        protected override List<Enum> FromStored(List<T> value)
        {
            var type = EnumTypeNullable;
            // A null list or an unresolved enum type both give null; otherwise [0, 2] becomes the
            // members whose values are 0 and 2.
            return value == null || type == null ? null : value.ConvertAll(item => (Enum)Enum.ToObject(type, item));
        }

        protected override List<T> ToStored(List<Enum> value)
        {
            // A null list stays null; each member is converted to T through Convert.ChangeType.
            return value?.ConvertAll(item => (T)Convert.ChangeType(item, typeof(T)));
        }

        protected override string StoredToString(List<T> value)
        {
            return BGFieldConvert.ListToString(value);
        }

        protected override List<T> StoredFromString(string value)
        {
            return BGFieldConvert.ListFromString<T>(value);
        }

        /// <summary>
        /// Compares stored lists element by element through BGFieldConvert.ListEquals.
        /// </summary>
        protected override bool StoredEquals(List<T> oldValue, List<T> newValue)
        {
            return BGFieldConvert.ListEquals(oldValue, newValue);
        }

        /// <summary>
        /// Serializable with public fields, the form JsonUtility reads and writes.
        /// </summary>
        [Serializable]
        private class Settings
        {
            public string EnumType;
            public BGFieldEnumListModeEnum Mode;
        }
    }
}
