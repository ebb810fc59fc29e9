// Stand-in for Unity's API: UnityEditor.UIElements.IntegerField.
using UnityEngine.UIElements;

namespace UnityEditor.UIElements
{
    public class IntegerField : BaseField<int>
    {
        public bool isDelayed { get; set; }
    }
}
