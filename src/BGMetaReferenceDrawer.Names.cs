namespace BansheeGz.BGDatabase.Editor
{
    public partial class BGMetaReferenceDrawer
    {
        /// <summary>Serialized field name of the table id in the reference classes</summary>
        public const string META = "metaId";
    }
}
