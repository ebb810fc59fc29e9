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

        private BGColorSettings settings = new BGColorSettings();

        public bool Hdr
        {
            get { return settings.Hdr; }
            set
            {
                if (settings.Hdr == value) return;
                settings.Hdr = value;
                FireStructureChange();
            }
        }

        public bool HideAlpha
        {
            get { return settings.HideAlpha; }
            set
            {
                if (settings.HideAlpha == value) return;
                settings.HideAlpha = value;
                FireStructureChange();
            }
        }

        public bool HideEyedropper
        {
            get { return settings.HideEyedropper; }
            set
            {
                if (settings.HideEyedropper == value) return;
                settings.HideEyedropper = value;
                FireStructureChange();
            }
        }

        public override string ConfigToString()
        {
            return JsonUtility.ToJson(settings);
        }

        public override void ConfigFromString(string config)
        {
            settings = string.IsNullOrEmpty(config) ? new BGColorSettings() : JsonUtility.FromJson<BGColorSettings>(config);
        }
    }
}
