// Stand-in for Unity's API: UnityEngine.Material, a material asset (a name only).
namespace UnityEngine
{
    public class Material : Object
    {
    }
}
