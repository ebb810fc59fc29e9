using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>
    /// Editor for KeyCode field
    /// </summary>
    public class BGFieldManagerKeyCode : BGFieldManagerEnumA<KeyCode>
    {
    }
}
