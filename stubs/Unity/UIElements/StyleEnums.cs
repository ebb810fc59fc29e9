// Stand-in for Unity's API: UnityEngine.UIElements style enums.
namespace UnityEngine.UIElements
{
    public enum DisplayStyle
    {
        Flex,
        None
    }

    public enum FlexDirection
    {
        Column,
        Row
    }

    public enum PickingMode
    {
        Position,
        Ignore
    }
}
