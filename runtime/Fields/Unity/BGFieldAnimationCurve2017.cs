/*
 * Registers "animationCurve2017", a field of AnimationCurve values. Everything except the
 * descriptor name and manager type comes from BGFieldUnityClassA, the same base the newer curve
 * type uses.
 */
using UnityEngine;

namespace BansheeGz.BGDatabase
{
    /// <summary>Animation curves (the older field type)</summary>
    [FieldDescriptor(Name = "animationCurve2017", Folder = "Unity", ManagerType = "BansheeGz.BGDatabase.Editor.BGFieldManagerAnimationCurve2017")]
    public class BGFieldAnimationCurve2017 : BGFieldUnityClassA<AnimationCurve>
    {
        public BGFieldAnimationCurve2017(BGMetaEntity meta, string name) : base(meta, name)
        {
        }

        public BGFieldAnimationCurve2017(BGMetaEntity meta, BGId id, string name) : base(meta, id, name)
        {
        }
    }
}
