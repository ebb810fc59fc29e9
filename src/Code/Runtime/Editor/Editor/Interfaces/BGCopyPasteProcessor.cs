namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>
    /// I provide copy-past processor for custom field type
    /// </summary>
    public interface BGCopyPasteProcessorI
    {
        /// <summary>
        /// true if field type is supported by this procesor: field's type is custom and you can cast BGField to your type
        /// </summary>
        bool IsSupported(BGField field);


        /// <summary>
        /// Copy field value
        /// </summary>
        /// <param name="fromField">field to copy from</param>
        /// <param name="entity">row entity to copy from</param>
        void Copy(BGField fromField, BGEntity entity);

        /// <summary>
        /// Paste field value
        /// </summary>
        /// <param name="toField">field to paste into</param>
        /// <param name="entity">row entity to paste into</param>
        void Paste(BGField toField, BGEntity entity);

        /// <summary>
        /// Clear field value
        /// </summary>
        /// <param name="fromField">field to clear</param>
        /// <param name="entity">row entity to clear</param>
        void Clear(BGField fromField, BGEntity entity);
    }
}
