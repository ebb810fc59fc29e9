// Stand-in for Unity's API: UnityEngine.UIElements.Toggle.
namespace UnityEngine.UIElements
{
    public class Toggle : BaseField<bool>
    {
    }
}
