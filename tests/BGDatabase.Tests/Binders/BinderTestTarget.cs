using BansheeGz.BGDatabase;
using UnityEngine;

namespace BGDatabase.Tests.Binders
{
    /// <summary>A component binders write to: plain members, and a member of a struct reached by a path</summary>
    public class BinderTestTarget : MonoBehaviour
    {
        public struct Stats
        {
            public float Power;
        }

        public int price;
        public string Title { get; set; }
        public Stats stats;
        public string bgId;

        public BGEntityReference entityReference = new BGEntityReference();
        public BGCellReference cellReference = new BGCellReference();
        public BGViewEntityReference viewEntityReference = new BGViewEntityReference();
    }
}
