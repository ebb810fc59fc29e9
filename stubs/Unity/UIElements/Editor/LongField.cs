// Stand-in for Unity's API: UnityEditor.UIElements.LongField.
using UnityEngine.UIElements;

namespace UnityEditor.UIElements
{
    public class LongField : BaseField<long>
    {
    }
}
