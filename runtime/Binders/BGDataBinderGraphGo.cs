using System;

namespace BansheeGz.BGDatabase
{
    /// <summary>Binds the result of a calc graph</summary>
    public class BGDataBinderGraphGo : BGDataBinderSingleGoA<BGDBGraph>
    {
        /// <summary>The graph (a new one if there is none yet)</summary>
        public BGCalcGraph Graph
        {
            get { return Binder.EnsureGraph(); }
        }

        public byte[] GraphContent
        {
            set { Binder.SetGraphContent(value); }
        }

        public int TypeCode
        {
            get { return Binder.TypeCode; }
            set { Binder.TypeCode = value; }
        }

        /// <summary>Type of the graph result</summary>
        public Type TargetType
        {
            get { return Binder.TargetType; }
        }

        protected override void BindInternal()
        {
            Binder.SetContext(gameObject);
            base.BindInternal();
        }
    }
}
