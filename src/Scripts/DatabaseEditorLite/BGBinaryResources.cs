/*
 * Base type for a binary resource described by an offset and a length, whose subclasses supply the
 * underlying byte array.
 */
using UnityEditor;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
    public abstract class BGBinaryResourceA
    {
        public int Offset { get; }
        public int Length { get; }

        public BGBinaryResourceA(int offset, int length)
        {
            Offset = offset;
            Length = length;
        }

        protected abstract byte[] Data { get; }
    }
}
