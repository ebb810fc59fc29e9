namespace BansheeGz.BGDatabase
{
    /// <summary>An outside place data is exported to and imported from (a file, a spreadsheet...)</summary>
    public abstract class BGDataSource
    {
        /// <summary>Which ways a job may transfer data</summary>
        public enum ActionsTypeEnum
        {
            ExportAndImport,
            ExportOnly,
            ImportOnly
        }

        /// <summary>Put instead of sensitive values (paths, keys, tokens) in settings saved for sharing</summary>
        public const string MarkerDontStoreSensitive = "<not stored>";

        public virtual bool IsExportAllowed
        {
            get { return true; }
        }

        public virtual bool IsImportAllowed
        {
            get { return true; }
        }

        public static bool ExportAllowed(ActionsTypeEnum actionsType)
        {
            return actionsType != ActionsTypeEnum.ImportOnly;
        }

        public static bool ImportAllowed(ActionsTypeEnum actionsType)
        {
            return actionsType != ActionsTypeEnum.ExportOnly;
        }
    }
}
