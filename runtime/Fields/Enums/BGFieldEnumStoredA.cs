/*
 * Shared base for enum fields that keeps the enum type in a BGFieldEnumType checked against T, the
 * numeric type values are stored as. The constructor taking a type validates it at once, while the
 * id constructor leaves the name unset for the config to fill. Setting EnumType validates before
 * firing a structure change.
 */
using System;

namespace BansheeGz.BGDatabase
{
    /// <summary>A field of enum values (TValue) stored as numbers of type T (TStored holds them); the settings hold the enum type's name</summary>
    public abstract class BGFieldEnumStoredA<TValue, TStored, T> : BGFieldStoredA<TValue, TStored>, BGFieldEnumAContract where T : struct
    {
        /// <summary>
        /// Subclasses read and write its Name for their config strings.
        /// </summary>
        private protected readonly BGFieldEnumType enumType = new BGFieldEnumType(typeof(T));

        protected BGFieldEnumStoredA(BGMetaEntity meta, string name, Type enumType) : base(meta, name)
        {
            // Setting Type throws BGException for a null, non-enum or wrongly backed type; the
            // catch deletes the field the base constructor already built, then rethrows.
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

        protected BGFieldEnumStoredA(BGMetaEntity meta, BGId id, string name) : base(meta, id, name)
        {
        }

        public Type EnumType
        {
            get { return enumType.Type; }
            set
            {
                enumType.Type = value;
                // Reached only if the setter succeeded; a rejected type keeps the old name and
                // fires nothing.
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
    }
}
