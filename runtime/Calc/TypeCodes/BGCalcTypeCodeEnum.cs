/*
 * Type code 7, parameterized by an enum type: the saved key carries the type's full name, and
 * WithConfig resolves it with BGUtil.GetType. Without an enum type, the code stands for
 * System.Enum; the registry keeps one such instance, and Get builds a new one for each enum type.
 */
using System;

namespace BansheeGz.BGDatabase
{
    /// <summary>Values of one given enum type</summary>
    public class BGCalcTypeCodeEnum : BGCalcTypeCode
    {
        public BGCalcTypeCodeEnum(Type enumType) : base(7, "enum", enumType ?? typeof(Enum))
        {
            EnumType = enumType;
        }

        public Type EnumType { get; }

        public override string TypeTitle
        {
            get { return EnumType == null ? Name : EnumType.Name; }
        }

        protected internal override string Config
        {
            get { return EnumType?.FullName; }
        }

        protected internal override BGCalcTypeCode WithConfig(string config)
        {
            return new BGCalcTypeCodeEnum(BGUtil.GetType(config));
        }
    }
}
