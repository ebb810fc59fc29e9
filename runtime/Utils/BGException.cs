/*
 * Exception type of the library; the formatting constructors and ThrowIf pass their text through
 * BGUtil.Format, while the single-string constructor keeps the message as given.
 */
using System;

namespace BansheeGz.BGDatabase
{
    /// <summary>BGDatabase error; the message is a format string filled with the arguments (BGUtil.Format)</summary>
    public class BGException : Exception
    {
        public BGException(string message) : base(message)
        {
        }

        public BGException(string format, params object[] args) : base(BGUtil.Format(format, args))
        {
        }

        public BGException(Exception innerException, string format, params object[] args) : base(BGUtil.Format(format, args), innerException)
        {
        }

        /// <summary>
        /// The caller builds the arguments even when condition is false; only the throw depends on
        /// it.
        /// </summary>
        public static void ThrowIf(bool condition, string format, params object[] args)
        {
            if (condition) throw new BGException(format, args);
        }
    }
}
