/*
 * Stores Unity Color values and also keeps three editor display flags in one settings object: HDR,
 * hidden alpha and hidden eyedropper. These flags are saved as the field's config text.
 * ConfigToString writes them as Unity JSON, and ConfigFromString rebuilds them from such text.
 */
using UnityEngine;

namespace BansheeGz.BGDatabase
{
    /// <summary>Colors with editor settings (HDR, alpha, eyedropper)</summary>
    [FieldDescriptor(Name = "colorAdvanced", Folder = "Unity", ManagerType = "BansheeGz.BGDatabase.Editor.BGFieldManagerColorAdvanced")]
    public class BGFieldColorAdvanced : BGFieldValueA<Color>
    {
        public BGFieldColorAdvanced(BGMetaEntity meta, string name) : base(meta, name)
        {
        }

        public BGFieldColorAdvanced(BGMetaEntity meta, BGId id, string name) : base(meta, id, name)
        {
        }

        /// <summary>
        /// Holds the three display flags; loading a config string replaces this whole object rather
        /// than editing it.
        /// </summary>
        private BGColorSettings settings = new BGColorSettings();

        public bool Hdr
        {
            get { return settings.Hdr; }
            // The flag is passed by reference, so ChangeSetting writes straight into the settings
            // object.
            set { ChangeSetting(ref settings.Hdr, value); }
        }

        public bool HideAlpha
        {
            get { return settings.HideAlpha; }
            set { ChangeSetting(ref settings.HideAlpha, value); }
        }

        public bool HideEyedropper
        {
            get { return settings.HideEyedropper; }
            set { ChangeSetting(ref settings.HideEyedropper, value); }
        }

        public override string ConfigToString()
        {
            return JsonUtility.ToJson(settings);
        }

        public override void ConfigFromString(string config)
        {
            // Swaps in a new object built from the text, so the earlier object and the flags set
            // on it are dropped.
            settings = BGColorSettings.FromConfig(config);
        }
    }
}
