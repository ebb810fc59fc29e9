// Stand-in for Unity's API (host surface): one IMGUI control recorded in a frame.
using UnityEngine;

namespace UnityStandIn
{
    /// <summary>
    /// One recorded control; ToString joins index, kind, quoted label and value.
    /// </summary>
    public class Control
    {
        public int Index;
        public int Id;
        public string Kind;
        public string Label;
        public string Value;
        public Rect Rect;
        public bool Disabled;
        internal int Twin;

        public override string ToString()
        {
            var text = Index + ": " + Kind;
            if (!string.IsNullOrEmpty(Label))
            {
                text += " \"" + Label + "\"";
            }
            if (Value != null)
            {
                text += " = " + Value;
            }
            return text;
        }
    }
}
