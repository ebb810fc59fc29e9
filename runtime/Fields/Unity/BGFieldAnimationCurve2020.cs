/*
 * Registers the "animationCurve" field type for AnimationCurve values. Its base,
 * BGFieldUnityClassA, is shared with the 2017 type; only the descriptor differs.
 */
using UnityEngine;

namespace BansheeGz.BGDatabase
{
    /// <summary>Animation curves</summary>
    [FieldDescriptor(Name = "animationCurve", Folder = "Unity", ManagerType = "BansheeGz.BGDatabase.Editor.BGFieldManagerAnimationCurve2020")]
    public class BGFieldAnimationCurve2020 : BGFieldUnityClassA<AnimationCurve>
    {
        public BGFieldAnimationCurve2020(BGMetaEntity meta, string name) : base(meta, name)
        {
        }

        public BGFieldAnimationCurve2020(BGMetaEntity meta, BGId id, string name) : base(meta, id, name)
        {
        }
    }
}
