// Stand-in for Unity's API: UnityEngine.AudioClip, a sound asset (a name only).
namespace UnityEngine
{
    public class AudioClip : Object
    {
    }
}
