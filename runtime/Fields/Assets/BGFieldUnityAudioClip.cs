/*
 * Unity field type for AudioClip assets: rows store a path string, and reading loads the clip
 * through the field's asset loader, with an empty path giving null.
 */
using UnityEngine;

namespace BansheeGz.BGDatabase
{
    /// <summary>Audio clips (stored by their asset path)</summary>
    [FieldDescriptor(Name = "audioClip", Folder = "Unity Asset", ManagerType = "BansheeGz.BGDatabase.Editor.BGFieldManagerUnityAudioClip")]
    public class BGFieldUnityAudioClip : BGFieldUnityAssetA<AudioClip>
    {
        public BGFieldUnityAudioClip(BGMetaEntity meta, string name) : base(meta, name)
        {
        }

        public BGFieldUnityAudioClip(BGMetaEntity meta, BGId id, string name) : base(meta, id, name)
        {
        }
    }
}
