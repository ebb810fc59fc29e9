/*
 * Full type names and member names of the localization addon, built as constants from one
 * namespace prefix. NamespaceBase ends with a dot, so class names and the Editor sub-namespace are
 * appended to it directly. BGLocalizationUglyHacks matches type full names against this prefix to
 * tell localization tables and fields apart.
 */
namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>Type and member names of the localization addon, looked up by reflection</summary>
    public static class BGLocalizationExcluded
    {
        public const string NamespaceBase = "BansheeGz.BGDatabase.Localization.";
        public const string ClassNameValues = "BGMetaLocaleValues";
        public const string ClassNameValueSingle = "BGMetaLocalizationSingleValue";
        /// <summary>
        /// Full name of the locale values class.
        /// </summary>
        public const string MetaValues = NamespaceBase + ClassNameValues;
        public const string MetaValuesSingle = NamespaceBase + ClassNameValueSingle;
        public const string MetaLocalization = NamespaceBase + "BGMetaLocalization";
        public const string FieldValue = "Value";
        public const string FieldNameType = "BGFieldLocalization";
        public const string TableTypeProperty = "TableType";
        public const string SettingsModelClass = NamespaceBase + "BGLocalizationSettingsModel";
        public const string PostProcessorClass = NamespaceBase + "BGLocalizationPostProcessor";
        /// <summary>
        /// Editor types sit under the Editor sub-namespace.
        /// </summary>
        public const string BinaryResourcesEditor = NamespaceBase + "Editor.BGBinaryResourcesEditor";
        public const string BinaryResourcesLocalization = NamespaceBase + "Editor.BGBinaryResourcesLocalization";
        public const string BgStyle = NamespaceBase + "Editor.BGStyle";
        public const string BGStyleLocalization = NamespaceBase + "Editor.BGStyleLocalization";
        /// <summary>
        /// Holds the same full name as BGStyleLocalization; BGStyleMethod is the name of a method
        /// on that type.
        /// </summary>
        public const string BGStyleType = NamespaceBase + "Editor.BGStyleLocalization";
        public const string BGStyleMethod = "ResetStyles";
        public const string BGCopyPasteProcessor = NamespaceBase + "Editor.BGCopyPasteProcessorLocalization";
        public const string BGCopyPasteProcessorTranslation = NamespaceBase + "Editor.BGCopyPasteProcessorTranslation";
        public const string BGCopyPasteProcessorTranslationLoader = NamespaceBase + "Editor.BGCopyPasteProcessorTranslationLoader";
    }
}
