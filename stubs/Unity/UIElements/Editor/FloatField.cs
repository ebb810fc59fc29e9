// Stand-in for Unity's API: UnityEditor.UIElements.FloatField.
using UnityEngine.UIElements;

namespace UnityEditor.UIElements
{
    public class FloatField : BaseField<float>
    {
    }
}
