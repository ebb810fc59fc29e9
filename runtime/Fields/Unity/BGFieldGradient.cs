/*
 * Registers a field named "gradient" holding Unity Gradient objects. BGFieldUnityClassA converts
 * them to and from Unity JSON, and empty text gives a new Gradient.
 */
using UnityEngine;

namespace BansheeGz.BGDatabase
{
    /// <summary>Gradients</summary>
    [FieldDescriptor(Name = "gradient", Folder = "Unity", ManagerType = "BansheeGz.BGDatabase.Editor.BGFieldManagerGradient")]
    public class BGFieldGradient : BGFieldUnityClassA<Gradient>
    {
        public BGFieldGradient(BGMetaEntity meta, string name) : base(meta, name)
        {
        }

        public BGFieldGradient(BGMetaEntity meta, BGId id, string name) : base(meta, id, name)
        {
        }
    }
}
