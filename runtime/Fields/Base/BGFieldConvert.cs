/*
 * Converts field values to and from invariant-culture text through two type-keyed delegate tables
 * that the static constructor fills once. Enums go by name, and Unity structs go as ';'-joined
 * round-trip floats. Lists are written as a count plus '|'-separated escaped elements, built on
 * the single-value converters. ListEquals decides whether a newly set list counts as a change.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

namespace BansheeGz.BGDatabase
{
    /// <summary>Text forms of the plain value types that fields store: invariant culture, read back exactly</summary>
    internal static class BGFieldConvert
    {
        /// <summary>
        /// Joins the float components of struct values, and ReadFloats splits on it; invariant
        /// float text does not contain it.
        /// </summary>
        private const char Separator = ';';
        private const char ListSeparator = '|';
        private const char Escape = '\\';
        /// <summary>
        /// Invariant culture keeps '.' as the decimal point whatever the machine's locale, so text
        /// written on one machine parses on another.
        /// </summary>
        private static readonly CultureInfo Culture = CultureInfo.InvariantCulture;
        /// <summary>
        /// Keyed by the exact static type T. A type with no entry that is not an enum makes
        /// ToString or FromString throw KeyNotFoundException.
        /// </summary>
        private static readonly Dictionary<Type, Func<object, string>> Writers = new Dictionary<Type, Func<object, string>>();
        private static readonly Dictionary<Type, Func<string, object>> Readers = new Dictionary<Type, Func<string, object>>();

        static BGFieldConvert()
        {
            Add<bool>(value => value.ToString(Culture), bool.Parse);
            Add<byte>(value => value.ToString(Culture), value => byte.Parse(value, Culture));
            Add<short>(value => value.ToString(Culture), value => short.Parse(value, Culture));
            Add<int>(value => value.ToString(Culture), value => int.Parse(value, Culture));
            Add<long>(value => value.ToString(Culture), value => long.Parse(value, Culture));
            // Format "R" writes enough digits to parse back to the same float, and
            // NumberStyles.Float on reading accepts exponent forms such as "1E-05".
            Add<float>(value => value.ToString("R", Culture), ReadFloat);
            Add<double>(value => value.ToString("R", Culture), value => double.Parse(value, NumberStyles.Float, Culture));
            Add<decimal>(value => value.ToString(Culture), value => decimal.Parse(value, NumberStyles.Float, Culture));
            Add<string>(value => value, value => value);
            Add<Guid>(value => value.ToString("D"), Guid.Parse);
            Add<BGId>(value => value.ToString(), BGId.Parse);
            // Round-trip "o" keeps full precision and the offset or 'Z', and RoundtripKind
            // restores the DateTimeKind on read, so UTC stays UTC.
            Add<DateTime>(value => value.ToString("o", Culture), value => DateTime.Parse(value, Culture, DateTimeStyles.RoundtripKind));
            Add<Vector2>(value => Write(value.x, value.y), value => ReadFloats(value, 2, f => new Vector2(f[0], f[1])));
            Add<Vector3>(value => Write(value.x, value.y, value.z), value => ReadFloats(value, 3, f => new Vector3(f[0], f[1], f[2])));
            Add<Vector4>(value => Write(value.x, value.y, value.z, value.w), value => ReadFloats(value, 4, f => new Vector4(f[0], f[1], f[2], f[3])));
            Add<Quaternion>(value => Write(value.x, value.y, value.z, value.w), value => ReadFloats(value, 4, f => new Quaternion(f[0], f[1], f[2], f[3])));
            Add<Color>(value => Write(value.r, value.g, value.b, value.a), value => ReadFloats(value, 4, f => new Color(f[0], f[1], f[2], f[3])));
            Add<Rect>(value => Write(value.x, value.y, value.width, value.height), value => ReadFloats(value, 4, f => new Rect(f[0], f[1], f[2], f[3])));
            // Bounds are saved as center then extents (half the size), six numbers in all.
            Add<Bounds>(value => Write(value.center.x, value.center.y, value.center.z, value.extents.x, value.extents.y, value.extents.z),
                value => ReadFloats(value, 6, f => new Bounds { center = new Vector3(f[0], f[1], f[2]), extents = new Vector3(f[3], f[4], f[5]) }));
            Add<Ray>(value => Write(value.origin.x, value.origin.y, value.origin.z, value.direction.x, value.direction.y, value.direction.z),
                value => ReadFloats(value, 6, f => new Ray(new Vector3(f[0], f[1], f[2]), new Vector3(f[3], f[4], f[5]))));
            Add<Ray2D>(value => Write(value.origin.x, value.origin.y, value.direction.x, value.direction.y),
                value => ReadFloats(value, 4, f => new Ray2D(new Vector2(f[0], f[1]), new Vector2(f[2], f[3]))));
        }

        public static string ToString<T>(T value)
        {
            // A null reference or string becomes null text; FromString maps null text back to
            // default(T).
            if (value == null) return null;
            // Enums write their member name and read back through Enum.Parse, so renaming a member
            // makes old text unreadable.
            if (typeof(T).IsEnum) return value.ToString();
            return Writers[typeof(T)](value);
        }

        public static T FromString<T>(string value)
        {
            if (value == null) return default;
            if (typeof(T).IsEnum) return (T)Enum.Parse(typeof(T), value);
            return (T)Readers[typeof(T)](value);
        }

        /// <summary>A list as text: the count, then each element, '|' separated ('|' and '\' in elements are escaped)</summary>
        public static string ListToString<T>(List<T> list)
        {
            if (list == null) return null;
            // Example: ["a|b", "c"] becomes "2|a\|b|c": the count first, then for each element a
            // separator and its escaped text.
            var builder = new StringBuilder(list.Count.ToString(Culture));
            foreach (var item in list)
            {
                builder.Append(ListSeparator);
                var text = ToString(item);
                // A null element writes only its separator, so it reads back as empty text.
                if (text == null) continue;
                foreach (var c in text)
                {
                    if (c == ListSeparator || c == Escape) builder.Append(Escape);
                    builder.Append(c);
                }
            }
            return builder.ToString();
        }

        public static List<T> ListFromString<T>(string value)
        {
            if (value == null) return null;
            var parts = new List<string>();
            var current = new StringBuilder();
            for (var i = 0; i < value.Length; i++)
            {
                var c = value[i];
                // A backslash takes the next character literally; a backslash at the very end has
                // nothing after it and is kept as is.
                if (c == Escape && i + 1 < value.Length) current.Append(value[++i]);
                else if (c == ListSeparator)
                {
                    parts.Add(current.ToString());
                    current.Clear();
                }
                else current.Append(c);
            }
            // The last part is added after the loop, so "0" gives only the count part and an empty
            // list, and "2|a|" gives parts "2", "a" and "".
            parts.Add(current.ToString());
            var count = int.Parse(parts[0], Culture);
            // A count mismatch, e.g. "3|a|b", throws; a count that is not a number makes int.Parse
            // throw.
            BGException.ThrowIf(count != parts.Count - 1, "Can not read a list of {0} values from [{1}]", count, value);
            var result = new List<T>(count);
            for (var i = 1; i < parts.Count; i++) result.Add(FromString<T>(parts[i]));
            return result;
        }

        /// <summary>Whether setting list b in place of list a changes nothing (a list changed in place and set back is a change)</summary>
        public static bool ListEquals<T>(List<T> a, List<T> b)
        {
            if (a == null || b == null) return a == b;
            if (ReferenceEquals(a, b) || a.Count != b.Count) return false;
            var comparer = EqualityComparer<T>.Default;
            for (var i = 0; i < a.Count; i++)
            {
                if (!comparer.Equals(a[i], b[i])) return false;
            }
            return true;
        }

        private static void Add<T>(Func<T, string> write, Func<string, T> read)
        {
            // The typed delegates are wrapped to take and return object, so one dictionary holds
            // every type; registering a type twice replaces its entry.
            Writers[typeof(T)] = value => write((T)value);
            Readers[typeof(T)] = value => read(value);
        }

        private static string Write(params float[] values)
        {
            var texts = new string[values.Length];
            for (var i = 0; i < values.Length; i++) texts[i] = values[i].ToString("R", Culture);
            // Example: Vector3(1, 2.5, -3) becomes "1;2.5;-3".
            return string.Join(Separator.ToString(), texts);
        }

        private static float ReadFloat(string value)
        {
            return float.Parse(value, NumberStyles.Float, Culture);
        }

        private static T ReadFloats<T>(string value, int count, Func<float[], T> create)
        {
            // The part count must match exactly, e.g. "1;2" read as a Vector3 throws, as does any
            // part that float.Parse rejects.
            var parts = value.Split(Separator);
            BGException.ThrowIf(parts.Length != count, "Can not read {0} numbers from [{1}]", count, value);
            var floats = new float[count];
            for (var i = 0; i < count; i++) floats[i] = ReadFloat(parts[i]);
            return create(floats);
        }
    }
}
