using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace BansheeGz.BGDatabase
{
    /// <summary>A component that points at a row: a GameObject standing for a database entity</summary>
    public class BGEntityGo : MonoBehaviour
    {
        /// <summary>Listeners told when the component is given another row</summary>
        public class EntityChangeEvent
        {
            private readonly List<UnityAction<BGEntityGo>> listeners = new List<UnityAction<BGEntityGo>>();

            public void AddListener(UnityAction<BGEntityGo> listener)
            {
                listeners.Add(listener);
            }

            public void RemoveListener(UnityAction<BGEntityGo> listener)
            {
                listeners.Remove(listener);
            }

            internal void Invoke(BGEntityGo entityGo)
            {
                foreach (var listener in listeners.ToArray()) listener(entityGo);
            }
        }

        [SerializeField] private string metaId;
        [SerializeField] private string entity;
        [SerializeField] private bool initWithFirst;

        private readonly EntityChangeEvent onEntityChange = new EntityChangeEvent();

        public EntityChangeEvent OnEntityChange
        {
            get { return onEntityChange; }
        }

        /// <summary>The only table the component may point at (generated subclasses set it; null: any table)</summary>
        public virtual BGMetaEntity MetaConstraint
        {
            get { return null; }
        }

        public BGId MetaId
        {
            get { return BGId.TryParse(metaId, out var id) ? id : BGId.Empty; }
        }

        public BGMetaEntity Meta
        {
            get
            {
                var constraint = MetaConstraint;
                if (constraint != null) return constraint;
                var id = MetaId;
                return id.IsEmpty ? null : BGRepo.I.GetMeta(id);
            }
            set { metaId = value?.Id.ToString(); }
        }

        /// <summary>Whether the component points at the first row of its table (instead of a chosen one)</summary>
        public bool InitWithFirst
        {
            get { return initWithFirst; }
        }

        public BGEntity Entity
        {
            get
            {
                var meta = Meta;
                if (meta == null) return null;
                if (initWithFirst) return meta.CountEntities == 0 ? null : meta.GetEntity(0);
                return BGId.TryParse(entity, out var id) ? meta.GetEntity(id) : null;
            }
            set
            {
                if (value != null && MetaConstraint == null) metaId = value.MetaId.ToString();
                entity = value?.Id.ToString();
                onEntityChange.Invoke(this);
            }
        }
    }
}
