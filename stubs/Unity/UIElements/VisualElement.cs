// Stand-in for Unity's API: UnityEngine.UIElements.VisualElement, a plain element tree keeping children, style and callbacks.
using System;
using System.Collections.Generic;

namespace UnityEngine.UIElements
{
    public class VisualElement
    {
        private readonly List<VisualElement> children = new List<VisualElement>();
        private readonly Dictionary<Type, Delegate> callbacks = new Dictionary<Type, Delegate>();

        public string name { get; set; }
        public string tooltip { get; set; }
        public PickingMode pickingMode { get; set; }
        public IStyle style { get; } = new InlineStyle();
        public ITransform transform { get; } = new ElementTransform();
        public Rect layout { get; internal set; }
        public VisualElement parent { get; private set; }
        public int childCount => children.Count;
        public VisualElement this[int index] => children[index];
        public virtual bool canGrabFocus => false;

        public void Add(VisualElement child)
        {
            Insert(children.Count, child);
        }

        public void Insert(int index, VisualElement child)
        {
            child.parent?.Remove(child);
            children.Insert(index, child);
            child.parent = this;
        }

        public void Remove(VisualElement child)
        {
            if (children.Remove(child)) child.parent = null;
        }

        public void Clear()
        {
            foreach (var child in children) child.parent = null;
            children.Clear();
        }

        public void BringToFront()
        {
            parent?.Add(this);
        }

        public void SendToBack()
        {
            parent?.Insert(0, this);
        }

        public void Focus()
        {
        }

        public void MarkDirtyRepaint()
        {
        }

        /// <summary>
        /// The trickle-down argument is ignored here; in Unity it chooses whether the callback runs
        /// in the trickle-down or the bubble-up phase.
        /// </summary>
        public void RegisterCallback<TEventType>(EventCallback<TEventType> callback, TrickleDown useTrickleDown = TrickleDown.NoTrickleDown)
            where TEventType : EventBase
        {
            callbacks.TryGetValue(typeof(TEventType), out var registered);
            callbacks[typeof(TEventType)] = Delegate.Combine(registered, callback);
        }

        internal void SendEvent<TEventType>(TEventType evt) where TEventType : EventBase
        {
            // Only this element's callbacks for that exact event type run here, with no
            // propagation to parents as in Unity's event dispatch.
            if (callbacks.TryGetValue(typeof(TEventType), out var callback)) ((EventCallback<TEventType>) callback)(evt);
        }
    }
}
