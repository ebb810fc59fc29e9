using System;

namespace BansheeGz.BGDatabase
{
    /// <summary>Base of the enum field types</summary>
    public abstract class BGFieldEnumA<T> : BGFieldEnumAContract<T> where T : struct
    {
        protected BGFieldEnumA(BGMetaEntity meta, string name, Type enumType) : base(meta, name, enumType)
        {
        }

        protected BGFieldEnumA(BGMetaEntity meta, BGId id, string name) : base(meta, id, name)
        {
        }

        /// <summary>Null if enumType can be used by a field storing values of underlyingType, an error text otherwise</summary>
        public static string GetErrorForEnumType(Type enumType, Type underlyingType)
        {
            return BGFieldEnumType.GetError(enumType, underlyingType);
        }
    }
}
