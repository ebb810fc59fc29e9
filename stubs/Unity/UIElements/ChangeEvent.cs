// Stand-in for Unity's API: UnityEngine.UIElements.ChangeEvent, sent by a field whose value changes.
namespace UnityEngine.UIElements
{
    public class ChangeEvent<T> : EventBase
    {
        public T previousValue { get; }
        public T newValue { get; }

        /// <summary>
        /// Unity builds these with GetPooled, absent here.
        /// </summary>
        internal ChangeEvent(T previousValue, T newValue)
        {
            this.previousValue = previousValue;
            this.newValue = newValue;
        }
    }
}
