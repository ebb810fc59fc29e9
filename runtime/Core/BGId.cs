/*
 * A 128-bit id kept as two 64-bit halves. Equality and hashing use both halves directly, and
 * ordering compares high before low. A new id takes its 16 bytes from a random Guid. The text form
 * encodes the 16 bytes in base64, drops the two padding characters and swaps '+' and '/' for '-'
 * and '_'. TryParse undoes exactly these steps, and Parse and the string constructor build on it.
 */
using System;

namespace BansheeGz.BGDatabase
{
    /// <summary>Unique 128-bit id; its string form is 22 characters (URL-safe base64 without padding)</summary>
    [Serializable]
    public struct BGId : IEquatable<BGId>, IComparable<BGId>
    {
        public static readonly BGId Empty = new BGId(0UL, 0UL);

        private readonly ulong high;
        private readonly ulong low;

        public BGId(ulong high, ulong low)
        {
            this.high = high;
            this.low = low;
        }

        public BGId(long high, long low) : this((ulong)high, (ulong)low)
        {
        }

        public BGId(string value) : this(0UL, 0UL)
        {
            // Chaining to the two-ulong constructor assigns both fields first, which a struct
            // constructor needs before it can pass this as an out argument. Text that TryParse
            // rejects throws here instead of giving Empty.
            if (!TryParse(value, out this)) throw new BGException("Can not parse id from string [{0}]", value);
        }

        public static BGId NewId
        {
            get
            {
                var bytes = Guid.NewGuid().ToByteArray();
                return new BGId(BitConverter.ToUInt64(bytes, 0), BitConverter.ToUInt64(bytes, 8));
            }
        }

        public bool IsEmpty
        {
            get { return high == 0 && low == 0; }
        }

        public void ToLongKeys(out long highKey, out long lowKey)
        {
            highKey = (long)high;
            lowKey = (long)low;
        }

        public void ToULongKeys(out ulong highKey, out ulong lowKey)
        {
            highKey = high;
            lowKey = low;
        }

        /// <summary>The id, or Empty if the string is not one (the editor parses unset and pasted strings)</summary>
        public static BGId Parse(string value)
        {
            TryParse(value, out var id);
            return id;
        }

        public static bool TryParse(string value, out BGId id)
        {
            id = Empty;
            // Only 22 characters can be an id: adding the two '=' back gives 24 base64 characters,
            // which decode to exactly 16 bytes. Anything that fails to decode, or decodes to
            // another byte count, is rejected and leaves id as Empty.
            if (value == null || value.Length != 22) return false;
            var bytes = new byte[16];
            var base64 = value.Replace('-', '+').Replace('_', '/') + "==";
            if (!Convert.TryFromBase64String(base64, bytes, out var written) || written != 16) return false;
            id = new BGId(BitConverter.ToUInt64(bytes, 0), BitConverter.ToUInt64(bytes, 8));
            return true;
        }

        public override string ToString()
        {
            var bytes = new byte[16];
            BitConverter.TryWriteBytes(new Span<byte>(bytes, 0, 8), high);
            BitConverter.TryWriteBytes(new Span<byte>(bytes, 8, 8), low);
            // 16 bytes encode to 24 base64 characters, the last two always '='; cutting to 22
            // drops them.
            return Convert.ToBase64String(bytes).Substring(0, 22).Replace('+', '-').Replace('/', '_');
        }

        /// <summary>Whether the text is this id's string form</summary>
        public bool IsEqual(string id)
        {
            // An ordinal, case-sensitive comparison of the text forms, since base64 tells cases
            // apart; null never matches.
            return string.Equals(ToString(), id);
        }

        public bool Equals(BGId other)
        {
            return high == other.high && low == other.low;
        }

        public override bool Equals(object obj)
        {
            return obj is BGId other && Equals(other);
        }

        public override int GetHashCode()
        {
            return high.GetHashCode() * 397 ^ low.GetHashCode();
        }

        public int CompareTo(BGId other)
        {
            var result = high.CompareTo(other.high);
            return result != 0 ? result : low.CompareTo(other.low);
        }

        public static bool operator ==(BGId left, BGId right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(BGId left, BGId right)
        {
            return !left.Equals(right);
        }
    }
}
