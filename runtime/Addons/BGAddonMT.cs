namespace BansheeGz.BGDatabase
{
    /// <summary>Multi-threading: code generation of thread-safe accessors (settings are in the editor's code generation model)</summary>
    [AddonDescriptor(Name = "MT", ManagerType = "BansheeGz.BGDatabase.Editor.BGAddonManagerMT")]
    public class BGAddonMT : BGAddon
    {
    }
}
