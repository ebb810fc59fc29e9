/*
 * Describes one kind of calc value: a numeric code that is saved, a display name, the .NET type,
 * and whether users may type values in. It converts values to and from invariant-culture text for
 * saving: BGId values through BGId, IConvertible values through Convert, and other structs as
 * their public float fields joined by ';'. Subclasses override the text form for database objects,
 * and parameterized ones add a saved parameter through Config and WithConfig. The static
 * CanConvert and ConvertTo decide which value links are allowed and convert the values read
 * through them.
 */
using System;
using System.Globalization;
using System.Reflection;

namespace BansheeGz.BGDatabase
{
    /// <summary>
    /// The type of a calc port or variable: its code (stable, saved), its .NET type and how its values are converted and saved as text
    /// </summary>
    public class BGCalcTypeCode
    {
        protected internal BGCalcTypeCode(int typeCode, string name, Type type, bool supportDefaultValue = true)
        {
            TypeCode = typeCode;
            Name = name;
            Type = type;
            SupportDefaultValue = supportDefaultValue;
        }

        public int TypeCode { get; }

        public string Name { get; }

        public Type Type { get; }

        /// <summary>Can a value of this type be typed in (a variable, a literal, an unlinked input)</summary>
        public bool SupportDefaultValue { get; }

        public virtual string TypeTitle
        {
            get { return Name; }
        }

        public virtual object DefaultValue
        {
            get
            {
                if (Type == typeof(string)) return "";
                // E.g. int gives 0 and Vector3 gives the zero vector; void, the type of control
                // ports, and reference types give null.
                return Type.IsValueType && Type != typeof(void) ? Activator.CreateInstance(Type) : null;
            }
        }

        /// <summary>What a parameterized type code saves besides its code (enum type, table)</summary>
        protected internal virtual string Config
        {
            get { return null; }
        }

        protected internal virtual BGCalcTypeCode WithConfig(string config)
        {
            return this;
        }

        protected internal virtual string ValueToString(object value)
        {
            if (value == null) return null;
            if (value is BGId id) return id.ToString();
            // Enums are IConvertible, so they are written by member name; ValueFromString reads
            // that name back with Enum.Parse.
            if (value is IConvertible) return Convert.ToString(value, CultureInfo.InvariantCulture);
            var fields = FloatFields(value.GetType());
            var parts = new string[fields.Length];
            // E.g. a Vector2 (1.5, 2) becomes "1.5;2"; the "R" format keeps each float exact when
            // it is read back.
            for (var i = 0; i < fields.Length; i++) parts[i] = ((float)fields[i].GetValue(value)).ToString("R", CultureInfo.InvariantCulture);
            return string.Join(";", parts);
        }

        protected internal virtual object ValueFromString(string value)
        {
            if (value == null) return null;
            if (Type == typeof(BGId)) return BGId.Parse(value);
            // Enums are handled before IConvertible because Convert.ChangeType cannot make an enum
            // from a string.
            if (Type.IsEnum) return Enum.Parse(Type, value);
            if (typeof(IConvertible).IsAssignableFrom(Type)) return Convert.ChangeType(value, Type, CultureInfo.InvariantCulture);
            var fields = FloatFields(Type);
            var parts = value.Split(';');
            var result = Activator.CreateInstance(Type);
            // Missing parts leave fields at zero and extra parts are ignored: "1;2" read as a
            // Vector3 gives (1, 2, 0).
            for (var i = 0; i < fields.Length && i < parts.Length; i++) fields[i].SetValue(result, float.Parse(parts[i], CultureInfo.InvariantCulture));
            return result;
        }

        public override bool Equals(object obj)
        {
            // Equality also compares Config, so enum codes for two different enum types are not
            // equal; the hash uses only the code, which is still consistent with that.
            return obj is BGCalcTypeCode other && other.TypeCode == TypeCode && other.Config == Config;
        }

        public override int GetHashCode()
        {
            return TypeCode;
        }

        public override string ToString()
        {
            return TypeTitle;
        }

        internal static bool CanConvert(Type from, Type to)
        {
            // object on either side, or string as the target, always passes; otherwise the target
            // must be assignable from the source, or both must be numeric primitives (bool, char
            // and the pointer-sized integers excluded).
            return to == typeof(object) || from == typeof(object) || to == typeof(string) || to.IsAssignableFrom(from) || IsNumber(from) && IsNumber(to);
        }

        internal static object ConvertTo(object value, Type to)
        {
            if (to == typeof(object)) return value;
            // A null becomes the target's default: 0 for int, null for a class.
            if (value == null) return to.IsValueType ? Activator.CreateInstance(to) : null;
            if (to.IsInstanceOfType(value)) return value;
            try
            {
                if (to == typeof(string)) return value is IConvertible ? Convert.ToString(value, CultureInfo.InvariantCulture) : value.ToString();
                // Enums accept a member name as a string or an underlying number; e.g. 2 becomes
                // the member whose value is 2.
                if (to.IsEnum) return value is string text ? Enum.Parse(to, text) : Enum.ToObject(to, value);
                if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(to)) return Convert.ChangeType(value, to, CultureInfo.InvariantCulture);
            }
            catch (Exception e) when (e is FormatException || e is InvalidCastException || e is OverflowException || e is ArgumentException)
            {
                // Errors from Convert and Enum are wrapped in a BGException that keeps the
                // original exception.
                throw new BGException(e, "Can not convert [{0}] to {1}", value, to.Name);
            }
            // Reached when no rule applies, e.g. converting a Vector3 to an int.
            throw new BGException("Can not convert [{0}] to {1}", value, to.Name);
        }

        private static bool IsNumber(Type type)
        {
            return type.IsPrimitive && type != typeof(bool) && type != typeof(char) && type != typeof(IntPtr) && type != typeof(UIntPtr);
        }

        //Unity's vectors and colors: structs of float fields
        private static FieldInfo[] FloatFields(Type type)
        {
            var fields = type.GetFields(BindingFlags.Instance | BindingFlags.Public);
            foreach (var field in fields)
            {
                // The check runs every time such a value is saved or loaded, so a struct with any
                // other public instance field throws here.
                if (field.FieldType != typeof(float)) throw new BGException("Values of type {0} can not be saved", type.Name);
            }
            return fields;
        }
    }
}
