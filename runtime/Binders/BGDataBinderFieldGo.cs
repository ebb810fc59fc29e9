/*
 * Wraps a single cell binding and exposes its table, row, field path and function as properties,
 * storing each one as the id string the binding keeps. It adds a target type name of its own,
 * which must resolve before the binding's own checks run. Reverse binding writes the target's
 * value back through the binding.
 */
using System;
using UnityEngine;

namespace BansheeGz.BGDatabase
{
    /// <summary>Binds the value of a cell (see BGDBField); the target type is chosen first, the field then</summary>
    public class BGDataBinderFieldGo : BGDataBinderSingleGoA<BGDBField>
    {
        [SerializeField] private string targetType;

        public Type TargetType
        {
            get { return BGUtil.GetType(targetType); }
            // Stored by full name and resolved again on each read; a name that no longer resolves
            // reads as null and blocks binding.
            set { targetType = value?.FullName; }
        }

        public string TargetTypeString
        {
            get { return targetType; }
        }

        public BGMetaEntity Meta
        {
            get { return Binder.Meta; }
            set { Binder.MetaIdString = value?.Id.ToString(); }
        }

        public BGEntity Entity
        {
            get { return Binder.Entity; }
            set { Binder.EntityIdString = value?.Id.ToString(); }
        }

        /// <summary>The target field of the path</summary>
        public BGField Field
        {
            get { return Binder.GetFieldPath()?.TargetField; }
            // Assigning a field stores that field's id alone as the path, replacing any longer
            // path through relations.
            set { Binder.FieldIdString = value?.Id.ToString(); }
        }

        public string FieldIdString
        {
            get { return Binder.FieldIdString; }
            set { Binder.FieldIdString = value; }
        }

        public string EntityIdString
        {
            get { return Binder.EntityIdString; }
        }

        public BGDBField.FieldPath FieldPath
        {
            get { return Binder.GetFieldPath(); }
        }

        public bool IsUsingSpecialField
        {
            // False when there is no path, because a null result does not equal true.
            get { return FieldPath?.UseSpecial == true; }
        }

        public string FunctionClass
        {
            get { return Binder.FunctionClass; }
            set { Binder.FunctionClass = value; }
        }

        public int FunctionCode
        {
            get { return Binder.FunctionCode; }
            // Setting only the code leaves FunctionClass unchanged; AssignFunction sets both
            // together.
            set { Binder.FunctionCode = value; }
        }

        public override bool SupportReverseBinding
        {
            get { return Binder.SupportReverseBinding; }
        }

        public void AssignFunction(BGFBFuntion function)
        {
            Binder.AssignFunction(function);
        }

        protected override string FindError()
        {
            // The target type is checked first, and the base binder's checks run only after it
            // resolves.
            return TargetType == null ? "Target type is not set" : base.FindError();
        }

        protected override void ReverseBindInternal()
        {
            // Reached through ReverseBind, only after SupportReverseBinding and FindError have
            // passed.
            Binder.ReverseBind();
        }
    }
}
