using System;
using UnityEngine;

namespace BansheeGz.BGDatabase
{
    /// <summary>A serializable reference to a view</summary>
    [Serializable]
    public class BGViewReference
    {
        [SerializeField] private long viewIdHigh;
        [SerializeField] private long viewIdLow;

        /// <summary>The only view the reference may point at (subclasses set it; empty: the view is chosen)</summary>
        public virtual BGId ViewIdConstraint
        {
            get { return BGId.Empty; }
        }

        /// <summary>The view (null if it is not set or does not exist)</summary>
        public BGMetaView View
        {
            get
            {
                var id = ViewIdConstraint;
                if (id.IsEmpty) id = new BGId(viewIdHigh, viewIdLow);
                return id.IsEmpty ? null : BGRepo.I.GetView(id);
            }
        }
    }
}
