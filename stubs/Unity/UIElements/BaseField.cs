// Stand-in for Unity's API: UnityEngine.UIElements.BaseField, a field whose value change sends a ChangeEvent.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine.UIElements
{
    public abstract class BaseField<TValueType> : VisualElement, IValueField
    {
        private TValueType fieldValue;

        public TValueType value
        {
            get => fieldValue;
            set
            {
                if (EqualityComparer<TValueType>.Default.Equals(fieldValue, value)) return;
                var previous = fieldValue;
                fieldValue = value;
                // Sent at once, and only to this field's own callbacks; Unity sends the event
                // through the panel, and only when the field is in one.
                SendEvent(new ChangeEvent<TValueType>(previous, value));
            }
        }

        string IValueField.ValueText => Convert.ToString(fieldValue, CultureInfo.InvariantCulture);

        void IValueField.SetValueText(string text)
        {
            value = Parse(text);
        }

        internal virtual TValueType Parse(string text)
        {
            return (TValueType) Convert.ChangeType(text, typeof(TValueType), CultureInfo.InvariantCulture);
        }
    }

    internal interface IValueField
    {
        string ValueText { get; }
        void SetValueText(string text);
    }
}
