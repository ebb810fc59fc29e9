using System;

namespace BansheeGz.BGDatabase
{
    /// <summary>A field of enum values stored as numbers of type T (the enum's underlying type); the settings hold the enum type's name</summary>
    public abstract class BGFieldEnumAContract<T> : BGFieldStoredA<Enum, T>, BGFieldEnumAContract where T : struct
    {
        private readonly BGFieldEnumType enumType = new BGFieldEnumType(typeof(T));

        protected BGFieldEnumAContract(BGMetaEntity meta, string name, Type enumType) : base(meta, name)
        {
            try
            {
                this.enumType.Type = enumType;
            }
            catch
            {
                Delete();
                throw;
            }
        }

        protected BGFieldEnumAContract(BGMetaEntity meta, BGId id, string name) : base(meta, id, name)
        {
        }

        public Type EnumType
        {
            get { return enumType.Type; }
            set
            {
                enumType.Type = value;
                FireStructureChange();
            }
        }

        public Type EnumTypeNullable
        {
            get { return enumType.TypeNullable; }
        }

        public string EnumTypeName
        {
            get { return enumType.Name; }
        }

        public Type UnderlyingType
        {
            get { return typeof(T); }
        }

        public override string ConfigToString()
        {
            return enumType.Name;
        }

        public override void ConfigFromString(string config)
        {
            enumType.Name = config;
        }

        protected override Enum FromStored(T value)
        {
            var type = EnumTypeNullable;
            return type == null ? null : (Enum)Enum.ToObject(type, value);
        }

        protected override T ToStored(Enum value)
        {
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
