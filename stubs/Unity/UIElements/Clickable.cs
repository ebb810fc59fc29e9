// Stand-in for Unity's API: UnityEngine.UIElements.Clickable, the action a click runs.
using System;

namespace UnityEngine.UIElements
{
    public class Clickable
    {
        private readonly Action handler;

        public Clickable(Action handler)
        {
            this.handler = handler;
        }

        internal void Click()
        {
            handler?.Invoke();
        }
    }
}
