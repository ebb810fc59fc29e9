using System;
using UnityEngine;

namespace BansheeGz.BGDatabase
{
    /// <summary>Base of the components that copy database values to other components of their GameObject</summary>
    public abstract class BGDataBinderGoA : MonoBehaviour
    {
        /// <summary>When the binder binds: with the values at start, with the loaded database, only when told to, or with each database reload</summary>
        public enum SourceMethodEnum
        {
            Value,
            Model,
            Manual,
            ModelDr
        }

        /// <summary>One step (a field or a property) from the target component to the object holding the target member</summary>
        [Serializable]
        public class PathItem
        {
            public string Field;
            public bool IsProperty;

            public override bool Equals(object obj)
            {
                return obj is PathItem other && string.Equals(Field, other.Field) && IsProperty == other.IsProperty;
            }

            public override int GetHashCode()
            {
                return ((Field != null ? Field.GetHashCode() : 0) * 397) ^ IsProperty.GetHashCode();
            }
        }

        public SourceMethodEnum SourceMethod;

        public bool IgnoreErrors;

        /// <summary>Why the binder can not bind (null if it can); binders ignoring errors report none</summary>
        public string Error
        {
            get { return IgnoreErrors ? null : FindError(); }
        }

        public virtual bool SupportReverseBinding
        {
            get { return false; }
        }

        /// <summary>Copies the database values to the targets; a binder that can not bind throws, or does nothing if it ignores errors</summary>
        public void Bind()
        {
            var error = FindError();
            if (error != null)
            {
                if (IgnoreErrors) return;
                throw new BGException(error);
            }
            BindInternal();
        }

        /// <summary>Copies the targets' values back to the database</summary>
        public void ReverseBind()
        {
            BGException.ThrowIf(!SupportReverseBinding, "Binder {0} does not support reverse binding", GetType().Name);
            var error = FindError();
            if (error != null)
            {
                if (IgnoreErrors) return;
                throw new BGException(error);
            }
            ReverseBindInternal();
        }

        /// <summary>As the inspector tells, a binder that is not Manual binds by itself when the scene starts</summary>
        private void Start()
        {
            if (SourceMethod != SourceMethodEnum.Manual) Bind();
        }

        protected abstract string FindError();

        protected abstract void BindInternal();

        protected virtual void ReverseBindInternal()
        {
        }
    }
}
