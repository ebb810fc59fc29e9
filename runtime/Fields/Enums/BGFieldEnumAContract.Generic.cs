/*
 * Converts between Enum values and their numeric storage of type T for single-value enum fields.
 * FromStored and ToStored map one value through the enum type held in enumType, StoredToString and
 * StoredFromString hand the numbers to BGFieldConvert, and the config string is the enum type's
 * full name.
 */
using System;

namespace BansheeGz.BGDatabase
{
    /// <summary>A field of enum values stored as numbers of type T (the enum's underlying type); the settings hold the enum type's name</summary>
    public abstract class BGFieldEnumAContract<T> : BGFieldEnumStoredA<Enum, T, T> where T : struct
    {
        protected BGFieldEnumAContract(BGMetaEntity meta, string name, Type enumType) : base(meta, name, enumType)
        {
        }

        protected BGFieldEnumAContract(BGMetaEntity meta, BGId id, string name) : base(meta, id, name)
        {
        }

        public override string ConfigToString()
        {
            return enumType.Name;
        }

        public override void ConfigFromString(string config)
        {
            // Replaces the name and clears the resolved type; no underlying-type check runs on
            // this path.
            enumType.Name = config;
        }

        protected override Enum FromStored(T value)
        {
            var type = EnumTypeNullable;
            // An unresolved enum type reads as null instead of throwing; with a resolved type,
            // stored 3 becomes the member whose value is 3.
            return type == null ? null : (Enum)Enum.ToObject(type, value);
        }

        protected override T ToStored(Enum value)
        {
            // A null Enum is stored as default(T), which is 0 for the numeric types used here.
            return value == null ? default : (T)Convert.ChangeType(value, typeof(T));
        }

        protected override string StoredToString(T value)
        {
            return BGFieldConvert.ToString(value);
        }

        protected override T StoredFromString(string value)
        {
            return BGFieldConvert.FromString<T>(value);
        }
    }
}
