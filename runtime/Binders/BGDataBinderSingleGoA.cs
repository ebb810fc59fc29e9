/*
 * Wraps one serialized binder of type T and exposes its settings through properties, so the
 * binding targets a member of a component on this component's own GameObject. Every access goes
 * through Binder, which points the wrapped binder at this GameObject first. The base class's error
 * check and bind step are routed to the binder's Error and Bind.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace BansheeGz.BGDatabase
{
    /// <summary>A binder with one binding, whose target is a member of a component of the binder's own GameObject</summary>
    public abstract class BGDataBinderSingleGoA<T> : BGDataBinderGoA where T : BGDBA, new()
    {
        [SerializeField] private T binder = new T();

        protected T Binder
        {
            // If deserialization leaves the field null, a new binder is created here.
            // TargetGameObject is reassigned on every access, so the binder always targets this
            // GameObject, even after the component is copied or moved.
            get
            {
                if (binder == null) binder = new T();
                binder.TargetGameObject = gameObject;
                return binder;
            }
        }

        public bool IncludePrivate
        {
            get { return Binder.IncludePrivate; }
            set { Binder.IncludePrivate = value; }
        }

        public bool LiveUpdate
        {
            get { return Binder.LiveUpdate; }
            set { Binder.LiveUpdate = value; }
        }

        public Component TargetComponent
        {
            get { return Binder.TargetComponent; }
            set { Binder.TargetComponent = value; }
        }

        public string TargetFieldName
        {
            get { return Binder.TargetFieldName; }
            set { Binder.TargetFieldName = value; }
        }

        public bool IsTargetProperty
        {
            get { return Binder.IsTargetProperty; }
            set { Binder.IsTargetProperty = value; }
        }

        public List<PathItem> Path
        {
            get { return Binder.Path; }
            set { Binder.Path = value; }
        }

        public MemberInfo TargetAsMember
        {
            get { return Binder.TargetAsMember; }
        }

        public string TargetAsString
        {
            get { return Binder.TargetAsString; }
        }

        public object ValueToBind
        {
            get { return Binder.ValueToBind; }
        }

        /// <summary>
        /// The binder's own Error text is the error; a null result comes straight from the binder.
        /// </summary>
        protected override string FindError()
        {
            return Binder.Error;
        }

        protected override void BindInternal()
        {
            // Bind runs against whatever target settings the properties above have written into
            // the binder.
            Binder.Bind();
        }
    }
}
