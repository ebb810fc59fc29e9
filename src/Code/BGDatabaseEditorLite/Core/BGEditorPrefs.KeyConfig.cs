/*
 * Named properties for a key binding's settings: enabled, key, cmd, shift and alt. Each reads and
 * writes one backing field directly, with no checks.
 */
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
    public static partial class BGEditorPrefs
    {
        public partial class KeyConfig
        {
            public bool enable { get => e; set => e = value; }
            public KeyCode hotKey { get => k; set => k = value; }
            public bool cmd { get => c; set => c = value; }
            public bool shift { get => s; set => s = value; }
            public bool alt { get => a; set => a = value; }
        }
    }
}
