namespace BansheeGz.BGDatabase
{
    /// <summary>Minify: stripping editor-only data from the database in builds</summary>
    [AddonDescriptor(Name = "Minify", ManagerType = "BansheeGz.BGDatabase.Editor.BGAddonManagerMinify")]
    public class BGAddonMinify : BGAddon
    {
        /// <summary>Emulate the build (minified database) in the editor's play mode</summary>
        public bool EmulateBuild { get; set; }

        /// <summary>Turns the addon off without removing it</summary>
        public bool DisableTemporarily { get; set; }
    }
}
