/*
 * Recognises localization tables and fields only by comparing runtime type names and meta names
 * with constants in BGLocalizationExcluded, without referring to those types directly. The
 * predicates answer whether a table or field is left out of Playmaker, batch update or row
 * copy/move, and find the table type of a single-value localization table. ResetStyles and
 * AddCopyPasteProcessors reach their types by name through BGUtil.GetType and reflection, and skip
 * any type that cannot be found.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Reflection;
using UnityEditor;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
    public static partial class BGLocalizationEditorUglyHacks
    {
        public const string DataBinderLocale = "$locale";


        /// <summary>
        /// Is this meta supported by playmaker
        /// </summary>
        public static bool PlaymakerIsSupported(BGMetaEntity meta)
        {
            // Full runtime type names are compared exactly, so a subclass of an excluded table
            // class does not match and is reported as supported.
            var typeName = meta.GetType().FullName;
            //these classes are excluded from playmaker
            if (string.Equals(typeName, BGLocalizationExcluded.MetaValues))
            {
                return false;
            }

            if (string.Equals(typeName, BGLocalizationExcluded.MetaLocalization))
            {
                return false;
            }

            //LocaleValues.Value
            var element = meta as BGMetaNestedContract;
            // The nested Value table is excluded only when its owner relation points at the
            // MetaValues table class; a nested table of that name under any other owner stays
            // supported.
            if (element != null && string.Equals(element.Name, BGLocalizationExcluded.FieldValue)
                                && string.Equals(element.OwnerRelation.RelatedMeta.GetType().FullName,
                                    BGLocalizationExcluded.MetaValues))
            {
                return false;
            }


            return true;
        }


        public static bool IsLocalizationSingleValue(BGMetaEntity meta)
        {
            // Exact FullName equality means only that one class counts; meta must not be null.
            return meta.GetType().FullName.Equals(BGLocalizationExcluded.MetaValuesSingle);
        }

        public static bool IsLocalization(BGMetaEntity meta)
        {
            return meta.GetType().FullName.Equals(BGLocalizationExcluded.MetaLocalization);
        }

        public static bool IsAssignableFrom(Type type, BGMetaEntity meta)
        {
            // Returns false for any table that is not a single-value localization table or that
            // exposes no table type.
            var tableType = GetTableType(meta);
            if (tableType == null) return false;
            return BGUtil.IsAssignable(tableType, type);
        }

        public static Type GetTableType(BGMetaEntity meta)
        {
            if (!IsLocalizationSingleValue(meta)) return null;
            // The property is looked up by name on the runtime type, public or not; a value that
            // is not a Type becomes null through the as cast.
            var propertyInfo = meta.GetType().GetProperty(BGLocalizationExcluded.TableTypeProperty,
                BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
            if (propertyInfo == null) return null;
            return propertyInfo.GetValue(meta, null) as Type;
        }


        public static void DataBinderFillSpecialFields(BGMetaEntity meta, List<BGFieldRelationSingleContract> basePath,
            List<BGDBField.FieldPath> fieldList)
        {
            // Only single-value localization tables gain the extra Value path, built on basePath;
            // fieldList is appended to, never cleared.
            if (IsLocalizationSingleValue(meta))
            {
                fieldList.Add(new BGDBField.FieldPath(BGLocalizationExcluded.FieldValue, basePath));
            }
        }

        public static string SettingsModelClass
        {
            get => BGLocalizationExcluded.SettingsModelClass;
        }

        public static string PostProcessorClass
        {
            get => BGLocalizationExcluded.PostProcessorClass;
        }


        /// <summary>
        /// Three tests run in order: a localized relation field, any field class in the
        /// localization namespace, and the entity-name field of the nested Value table.
        /// </summary>
        public static bool ExcludedFromBatchUpdate(BGField field)
        {
            //Localization and LocalizationSingle table and LocaleValues.Value field are excluded from batchupdate
            if (IsLocalizedField(field)) return true;

            //exclude fields and meta name for localization tables
            if (field.GetType().FullName.StartsWith(BGLocalizationExcluded.NamespaceBase, StringComparison.Ordinal))
                return true;

            //i.e. exclude LocaleValues.Value
            if (string.Equals(field.Meta.Name, BGLocalizationExcluded.FieldValue) &&
                field.Meta is BGMetaNestedContract && field is BGFieldEntityNameContract)
                return true;

            return false;
        }

        public static bool IsLocalizedField(BGField field)
        {
            // Both must hold: the field implements BGRelationI and its full type name contains the
            // localized-field marker.
            return field is BGRelationI && field.GetType().FullName.Contains(BGLocalizationExcluded.FieldNameType);
        }

        public static bool ExcludedFromRowsCopyMove(BGMetaEntity meta)
        {
            // Uses the short class Name, unlike the other checks, so the namespace plays no part
            // here.
            var name = meta.GetType().Name;
            if (name == BGLocalizationExcluded.ClassNameValues || name == BGLocalizationExcluded.ClassNameValueSingle)
                return true;
            //that bizarre table inside LocaleValues class
            if (meta is BGMetaNestedContract && BGLocalizationExcluded.FieldValue.Equals(meta.Name)) return true;

            return false;
        }

        /// <summary>
        /// Works in three steps, all by reflection: it releases the textures, sets the GUIStyle
        /// statics to null, and then calls the style reset method.
        /// </summary>
        public static void ResetStyles()
        {
            //textures
            var types = new[]
            {
                BGLocalizationExcluded.BinaryResourcesEditor, BGLocalizationExcluded.BinaryResourcesLocalization
            };
            foreach (var typeName in types)
            {
                var typeFound = BGUtil.GetType(typeName);
                if (typeFound == null) continue;
                var fieldInfos = typeFound.GetFields(BindingFlags.Public | BindingFlags.Static);
                foreach (var fieldInfo in fieldInfos)
                {
                    // Only static fields typed as BGBinaryResourceTexture or a subtype are
                    // released, and null values are skipped.
                    if (!typeof(BGBinaryResourceTexture).IsAssignableFrom(fieldInfo.FieldType)) continue;
                    var trResource = (BGBinaryResourceTexture) fieldInfo.GetValue(null);

                    //unload
                    if (trResource != null) trResource.ReleaseTexture();
                }
            }


            //GUIStyles
            types = new[] {BGLocalizationExcluded.BgStyle, BGLocalizationExcluded.BGStyleLocalization};
            foreach (var typeName in types)
            {
                var typeFound = BGUtil.GetType(typeName);
                if (typeFound == null) continue;
                var fieldInfos = typeFound.GetFields(BindingFlags.NonPublic | BindingFlags.Public |
                                                     BindingFlags.Static);
                foreach (var fieldInfo in fieldInfos)
                {
                    // Only fields declared exactly as GUIStyle, public or not, are set to null;
                    // fields of any other type, including derived style types, are left alone.
                    if (fieldInfo.FieldType != typeof(GUIStyle)) continue;
                    fieldInfo.SetValue(null, null);
                }
            }

            //reset
            var styleType = BGUtil.GetType(BGLocalizationExcluded.BGStyleType);
            if (styleType != null)
            {
                var methodInfo = styleType.GetMethod(BGLocalizationExcluded.BGStyleMethod,
                    BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Static);
                // Invoke is called with no instance and no arguments, so the method found must be
                // static and parameterless.
                if (methodInfo != null) methodInfo.Invoke(null, null);
            }
        }

        /// <summary>
        /// Processors are appended in this order: translation loader, general processor,
        /// translation processor; classes that cannot be found are skipped.
        /// </summary>
        public static void AddCopyPasteProcessors(List<BGCopyPasteProcessorI> prototypes)
        {
            AddCopyPasteProcessor(prototypes, BGLocalizationExcluded.BGCopyPasteProcessorTranslationLoader);
            AddCopyPasteProcessor(prototypes, BGLocalizationExcluded.BGCopyPasteProcessor);
            AddCopyPasteProcessor(prototypes, BGLocalizationExcluded.BGCopyPasteProcessorTranslation);
        }


        private static void AddCopyPasteProcessor(List<BGCopyPasteProcessorI> prototypes, string className)
        {
            var type = BGUtil.GetType(className);
            // Each found type needs a public parameterless constructor for
            // Activator.CreateInstance and must implement BGCopyPasteProcessorI, or the cast
            // throws.
            if (type != null) prototypes.Add((BGCopyPasteProcessorI) Activator.CreateInstance(type));
        }
    }
}
