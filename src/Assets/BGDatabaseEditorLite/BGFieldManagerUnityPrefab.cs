/*
 * Manager for prefab (GameObject) asset fields; it only overrides the supported formats.
 */
using BansheeGz.BGDatabase;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
    public class BGFieldManagerUnityPrefab : BGFieldManagerUnityAssetA<GameObject>
    {
        public override string SupportedFileFormats => what.SupportedSceneObjectFormat;
    }
}
