namespace BansheeGz.BGDatabase.Editor
{
    public partial interface BGMetaListItemRendererI
    {
        /// <summary>Prefix of the separator items in the saved list of table ids (not a possible id start)</summary>
        public const string METAS_SEPARATOR = "##";
    }
}
