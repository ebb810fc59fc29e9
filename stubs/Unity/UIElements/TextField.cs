// Stand-in for Unity's API: UnityEngine.UIElements.TextField.
namespace UnityEngine.UIElements
{
    public class TextField : BaseField<string>
    {
    }
}
