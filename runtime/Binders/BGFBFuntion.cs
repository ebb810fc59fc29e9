using System;

namespace BansheeGz.BGDatabase
{
    /// <summary>A function a field binder applies to the field value before binding it (each subclass is one function)</summary>
    public abstract class BGFBFuntion
    {
        public abstract string Name { get; }

        /// <summary>Type of the function result</summary>
        public abstract Type ReturnType { get; }

        /// <summary>Whether the function can take values of this field</summary>
        public abstract bool Supports(BGField field);

        public abstract object Invoke(object value);
    }
}
