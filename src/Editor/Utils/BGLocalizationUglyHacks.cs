using System;

namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>Checks for the tables and fields of the localization addon (not part of this version)</summary>
    public static class BGLocalizationUglyHacks
    {
        public const string LOCALE_METAFILE_EXTENSION = ".meta";

        public static bool CanEnableDelta => true;

        public static bool IsLocaleField(Type fieldType) => IsLocalizationType(fieldType);

        public static bool IsLocaleField(BGField field) => IsLocalizationType(field.GetType());

        public static bool IsLocalesTable(BGMetaEntity meta) => IsLocalizationType(meta.GetType());

        private static bool IsLocalizationType(Type type) =>
            type.FullName != null && type.FullName.StartsWith(BGLocalizationExcluded.NamespaceBase, StringComparison.Ordinal);
    }
}
