namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>
    /// I am called to render meta list item.
    /// </summary>
    public partial interface BGMetaListItemRendererI
    {
        /// <summary>
        /// I am called to render meta list item title
        /// </summary>
        void RenderItem(BGMetaListItemRendererContext context);
    }
}
