namespace BansheeGz.BGDatabase
{
    /// <summary>Modding: letting players change the database, within the protection the designer set</summary>
    [AddonDescriptor(Name = "Modding", ManagerType = "BansheeGz.BGDatabase.Editor.BGAddonManagerModding")]
    public partial class BGAddonModding : BGAddon
    {
        /// <summary>Whether protection is set per cell (not only per table and field)</summary>
        public bool EnableCellProtection { get; set; }
    }
}
