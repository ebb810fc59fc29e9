/*
 * Holds the serialized target of one binding and writes a value supplied by a subclass into it.
 * The target is a component, an optional chain of members (Path) and a final field or property.
 * TargetAsMember resolves that chain by declared types through BGMemberAccess, and Error checks it
 * before Bind runs. Bind then walks the live objects recursively through SetValue, writing struct
 * copies back up the chain. Subclasses supply ValueToBind and SourceError.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace BansheeGz.BGDatabase
{
    /// <summary>One binding: a database value (given by the subclass) written to a field or property of a component</summary>
    [Serializable]
    public abstract class BGDBA
    {
        [SerializeField] private GameObject targetGameObject;
        [SerializeField] private Component targetComponent;
        [SerializeField] private string targetFieldName;
        [SerializeField] private bool isTargetProperty;
        [SerializeField] private List<BGDataBinderGoA.PathItem> path = new List<BGDataBinderGoA.PathItem>();
        [SerializeField] private bool includePrivate;
        [SerializeField] private bool liveUpdate;

        public GameObject TargetGameObject
        {
            get { return targetGameObject; }
            set { targetGameObject = value; }
        }

        public Component TargetComponent
        {
            get { return targetComponent; }
            set { targetComponent = value; }
        }

        public string TargetFieldName
        {
            get { return targetFieldName; }
            set { targetFieldName = value; }
        }

        public bool IsTargetProperty
        {
            get { return isTargetProperty; }
            set { isTargetProperty = value; }
        }

        /// <summary>Fields/properties leading from the target component to the object that holds the target member</summary>
        public List<BGDataBinderGoA.PathItem> Path
        {
            // Never returns null: a null list is replaced by an empty one when it is read, so the
            // loops over Path below need no null check.
            get { return path ?? (path = new List<BGDataBinderGoA.PathItem>()); }
            set { path = value; }
        }

        public bool IncludePrivate
        {
            get { return includePrivate; }
            set { includePrivate = value; }
        }

        public bool LiveUpdate
        {
            get { return liveUpdate; }
            set { liveUpdate = value; }
        }

        /// <summary>The target field or property (null if it is not set or does not exist)</summary>
        public MemberInfo TargetAsMember
        {
            get
            {
                // Resolution goes by declared types, not live values: each step's member type
                // becomes the type searched at the next step. For component type C, path [stats]
                // of type S and field hp, it looks up stats on C, then hp on S. Any step that is
                // not found gives null.
                if (targetComponent == null || string.IsNullOrEmpty(targetFieldName)) return null;
                var type = targetComponent.GetType();
                foreach (var item in Path)
                {
                    var step = FindMember(type, item.Field, item.IsProperty);
                    if (step == null) return null;
                    type = BGMemberAccess.TypeOf(step);
                }
                return FindMember(type, targetFieldName, isTargetProperty);
            }
        }

        public string TargetAsString
        {
            get
            {
                if (targetComponent == null || string.IsNullOrEmpty(targetFieldName)) return null;
                // Builds names only and checks nothing. For example, component Player, path
                // [stats] and field hp give "Player.stats.hp".
                var result = targetComponent.GetType().Name;
                foreach (var item in Path) result += "." + item.Field;
                return result + "." + targetFieldName;
            }
        }

        /// <summary>Type of the target member (null if it is not found)</summary>
        protected Type TargetMemberType
        {
            get
            {
                var member = TargetAsMember;
                return member == null ? null : BGMemberAccess.TypeOf(member);
            }
        }

        /// <summary>The value the binder writes to its target</summary>
        public abstract object ValueToBind { get; }

        public string Error
        {
            get
            {
                // Checks run in order: the component first, then resolution of the member chain,
                // then the subclass's SourceError. A null result means the binding can be written.
                if (targetComponent == null) return "Target component is not set";
                if (TargetAsMember == null) return "Target " + (TargetAsString ?? "field") + " is not found";
                return SourceError;
            }
        }

        /// <summary>Why the source value can not be taken (null if it can)</summary>
        protected abstract string SourceError { get; }

        internal string GetSourceError()
        {
            return SourceError;
        }

        public void Bind()
        {
            var error = Error;
            if (error != null) throw new BGException(error);
            // Recursion starts at depth 0 with the component itself as the owner.
            SetValue(targetComponent, 0, ValueToBind);
        }

        /// <summary>The current value of the target member</summary>
        protected object GetTargetValue()
        {
            object owner = targetComponent;
            // Follows the live values along the path, looking each member up on the runtime type
            // of the current object, then reads the member that TargetAsMember resolved.
            foreach (var item in Path) owner = BGMemberAccess.GetValue(owner, FindMember(owner.GetType(), item.Field, item.IsProperty));
            return BGMemberAccess.GetValue(owner, TargetAsMember);
        }

        private object SetValue(object owner, int depth, object value)
        {
            // At depth Path.Count the owner is the object that holds the target member. The value
            // is converted to that member's type before it is set.
            if (depth == Path.Count)
            {
                var member = FindMember(owner.GetType(), targetFieldName, isTargetProperty);
                BGMemberAccess.SetValue(owner, member, BGMemberAccess.Convert(value, BGMemberAccess.TypeOf(member)));
                return owner;
            }
            var item = Path[depth];
            var step = FindMember(owner.GetType(), item.Field, item.IsProperty);
            var child = BGMemberAccess.GetValue(owner, step);
            // A null object partway along the path stops the binding with an error naming that
            // step.
            BGException.ThrowIf(child == null, "Can not bind: {0} is null", item.Field);
            child = SetValue(child, depth + 1, value);
            // A reference-type child was changed in place, but a struct child is a copy returned
            // by GetValue, so it must be written back into its owner. Without this, setting a
            // field inside a struct member would be lost. Returning owner lets each level up the
            // recursion do the same.
            if (child.GetType().IsValueType) BGMemberAccess.SetValue(owner, step, child);
            return owner;
        }

        private MemberInfo FindMember(Type type, string name, bool isProperty)
        {
            // IncludePrivate applies to every lookup: path steps, the target member, and the
            // resolution in TargetAsMember.
            return BGMemberAccess.Find(type, name, isProperty, includePrivate);
        }
    }
}
