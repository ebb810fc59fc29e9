/*
 * Builds the set of calc type codes once, when the class is first used, and indexes them by saved
 * code and by .NET type. The static field initializers run first, in declaration order, and then
 * the static constructor adds the codes that have no field. Saving turns a type code into a key,
 * its code plus an optional ":" and parameter, and loading parses that key back through Get and
 * WithConfig.
 */
using System;
using System.Collections.Generic;

namespace BansheeGz.BGDatabase
{
    /// <summary>All calc type codes, by code and by .NET type</summary>
    public static class BGCalcTypeCodeRegistry
    {
        /// <summary>
        /// These maps are declared above the public fields so they already exist when the field
        /// initializers call Add; static initializers run in textual order.
        /// </summary>
        private static readonly Dictionary<int, BGCalcTypeCode> byCode = new Dictionary<int, BGCalcTypeCode>();
        private static readonly Dictionary<Type, BGCalcTypeCode> byType = new Dictionary<Type, BGCalcTypeCode>();

        public static readonly BGCalcTypeCode Object = Add(new BGCalcTypeCode(0, "object", typeof(object), false));
        public static readonly BGCalcTypeCode Control = Add(new BGCalcTypeCode(1, "control", typeof(void), false));
        public static readonly BGCalcTypeCode Bool = Add(new BGCalcTypeCodeBool());
        public static readonly BGCalcTypeCode String = Add(new BGCalcTypeCodeString());
        public static readonly BGCalcTypeCode Int = Add(new BGCalcTypeCodeInt());
        public static readonly BGCalcTypeCode Float = Add(new BGCalcTypeCodeFloat());
        internal static readonly BGCalcTypeCode Id = Add(new BGCalcTypeCodeBGId());
        internal static readonly BGCalcTypeCode Source = Add(new BGCalcTypeCodeSource());
        internal static readonly BGCalcTypeCode Meta = Add(new BGCalcTypeCodeMeta());
        internal static readonly BGCalcTypeCode Field = Add(new BGCalcTypeCodeField());
        internal static readonly BGCalcTypeCode Entity = Add(new BGCalcTypeCodeEntity());
        internal static readonly BGCalcTypeCode Cell = Add(new BGCalcTypeCodeCell());
        internal static readonly BGCalcTypeCode Byte = Add(new BGCalcTypeCodeByte());
        public static readonly BGCalcTypeCode Color = Add(new BGCalcTypeCodeColor());
        public static readonly BGCalcTypeCode Long = Add(new BGCalcTypeCodeLong());

        static BGCalcTypeCodeRegistry()
        {
            Add(new BGCalcTypeCodeEnum(null));
            Add(new BGCalcTypeCodeEntityRuntime(null));
            Add(new BGCalcTypeCodeShort());
            Add(new BGCalcTypeCodeSByte());
            Add(new BGCalcTypeCodeUShort());
            Add(new BGCalcTypeCodeVector2());
            Add(new BGCalcTypeCodeVector3());
            Add(new BGCalcTypeCodeVector4());
        }

        /// <summary>One type code of each kind, by code (parameterized ones without their parameter)</summary>
        public static List<BGCalcTypeCode> TypeCodes
        {
            get
            {
                // Lists the one instance stored for each code, sorted by code; the enum and
                // table-row entries carry no parameter.
                var result = new List<BGCalcTypeCode>(byCode.Values);
                result.Sort((a, b) => a.TypeCode.CompareTo(b.TypeCode));
                return result;
            }
        }

        public static BGCalcTypeCode Get(int typeCode)
        {
            return byCode.TryGetValue(typeCode, out var result) ? result : null;
        }

        /// <summary>The type code for values of this .NET type (object if there is none)</summary>
        public static BGCalcTypeCode Get(Type type)
        {
            if (type == null) return Object;
            // Each enum type gets a new code object for its type, so two calls return objects that
            // are equal but not the same.
            if (type.IsEnum) return new BGCalcTypeCodeEnum(type);
            // Unregistered types fall back to Object; e.g. List<int> maps to code 0.
            return byType.TryGetValue(type, out var result) ? result : Object;
        }

        //saved form: code, or code:parameter
        internal static string ToKey(BGCalcTypeCode typeCode)
        {
            var config = typeCode.Config;
            // E.g. int gives "4", and an enum code gives "7:" followed by the enum type's full
            // name.
            return config == null ? typeCode.TypeCode.ToString() : typeCode.TypeCode + ":" + config;
        }

        internal static BGCalcTypeCode FromKey(string key)
        {
            var separator = key.IndexOf(':');
            // int.Parse throws on a key that does not start with a number, before the unknown-code
            // check is reached.
            var code = Get(int.Parse(separator < 0 ? key : key.Substring(0, separator)));
            if (code == null) throw new BGException("Unknown calc type code [{0}]", key);
            // Everything after the first ':' is passed on, so a parameter may itself contain ':'.
            return separator < 0 ? code : code.WithConfig(key.Substring(separator + 1));
        }

        private static BGCalcTypeCode Add(BGCalcTypeCode typeCode)
        {
            // Dictionary.Add throws on a repeated code, so every registered code must be unique.
            byCode.Add(typeCode.TypeCode, typeCode);
            // Codes with a parameter are not indexed by type, and the first code registered for a
            // type wins: BGEntity maps to code 15, not to the table-row code 8.
            if (typeCode.Config == null && !byType.ContainsKey(typeCode.Type)) byType.Add(typeCode.Type, typeCode);
            return typeCode;
        }
    }
}
