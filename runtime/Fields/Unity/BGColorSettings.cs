using System;
using UnityEngine;

namespace BansheeGz.BGDatabase
{
    /// <summary>How the editor shows a color (settings of the advanced color fields)</summary>
    [Serializable]
    internal class BGColorSettings
    {
        public bool Hdr;
        public bool HideAlpha;
        public bool HideEyedropper;

        internal static BGColorSettings FromConfig(string config)
        {
            return string.IsNullOrEmpty(config) ? new BGColorSettings() : JsonUtility.FromJson<BGColorSettings>(config);
        }
    }
}
