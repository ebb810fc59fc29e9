// Stand-in for Unity's API: UnityEngine.Font, a font asset (a name only).
namespace UnityEngine
{
    public class Font : Object
    {
    }
}
