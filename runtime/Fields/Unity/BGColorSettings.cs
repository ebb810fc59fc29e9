using System;

namespace BansheeGz.BGDatabase
{
    /// <summary>How the editor shows a color (settings of the advanced color fields)</summary>
    [Serializable]
    internal class BGColorSettings
    {
        public bool Hdr;
        public bool HideAlpha;
        public bool HideEyedropper;
    }
}
