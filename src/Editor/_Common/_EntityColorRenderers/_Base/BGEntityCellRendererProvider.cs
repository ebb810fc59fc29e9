/*
 * Builds and serves the map from cell keys to the renderers used by entity tables. Init, also run
 * by the static constructor, clears the map and returns early unless the repository is ready. It
 * then registers every renderer type found by reflection according to its meta filters. When
 * coloring is enabled, it adds color renderers from the field and entity coloring settings. Keys
 * are a field's full name, or a meta name and a system column name joined by a dot. When two
 * renderers claim a key, priority picks the owner, and color renderers are chained as delegates.
 */
using System;
using System.Collections.Generic;
using BansheeGz.BGDatabase;
using UnityEngine;
using Object = UnityEngine.Object;

namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>
    /// Factory, providing entity cell renderers
    /// </summary>
    public static class BGEntityCellRendererProvider
    {
        public const string SystemFieldId = "_id";
        public const string SystemFieldIsValid = "_isValid";
        public const string SystemFieldSelected = "_selected";
        public const string SystemFieldIndex = "_index";
        public const string SystemFieldPopupEditor = "_popupEditor";
        public const string SystemFieldDelete = "_deleteButton";
        /// <summary>
        /// Pseudo-columns that get renderers alongside real fields, both for filters without
        /// include lists and for row coloring.
        /// </summary>
        private static readonly string[] SystemFields = {SystemFieldIsValid, SystemFieldSelected, SystemFieldIndex, SystemFieldId, SystemFieldPopupEditor, SystemFieldDelete};

        private static readonly Dictionary<string, BGEntityCellRendererI> Mappings = new Dictionary<string, BGEntityCellRendererI>();

        static BGEntityCellRendererProvider()
        {
            Init();
        }

        public static void Init()
        {
            Mappings.Clear();
            
            if (!BGRepo.Ok) return;

            // Color renderers are left out of the scan because they are created from coloring
            // settings below.
            var implementations = BGUtil.GetAllImplementations(typeof(BGEntityCellRendererI), type => !typeof(BGCellColorRenderer).IsAssignableFrom(type));
            if (implementations != null)
            {
                foreach (var implementation in implementations)
                {
                    BGEntityCellRendererI i;
                    try
                    {
                        // Types that cannot be created without arguments throw here; the exception
                        // is logged and the type skipped.
                        i = (BGEntityCellRendererI) Activator.CreateInstance(implementation);
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                        continue;
                    }

                    var filter = i.Filter;
                    if (filter == null)
                    {
                        Debug.Log("Filter in " + i.GetType().FullName + " is null"); 
                        continue;
                    }

                    foreach (var metaFilter in filter.MetaFilters)
                    {
                        var meta = BGRepo.I.GetMeta(metaFilter.MetaName);
                        if (meta == null)
                        {
                            Debug.Log("Can not find meta " + metaFilter.MetaName + " in filter");
                            continue;
                        }

                        // An include list takes precedence over excludes and registers only the
                        // named fields, without checking that they exist; no system columns are
                        // added in this case.
                        if (metaFilter.IncludeFields != null)
                        {
                            foreach (var field in metaFilter.IncludeFields)
                            {
                                Update(metaFilter.MetaName + "." + field, i); 
                            }
                        }
                        else
                        {
                            var excludeFields = metaFilter.ExcludeFields;
                            meta.ForEachField(field =>
                            {
                                // Excludes match by field name, and the same list also excludes
                                // system columns by name.
                                if (excludeFields != null && Array.Find(excludeFields, s => s == field.Name) != null) return;
                                Update(field.FullName, i); 
                            });

                            foreach (var systemField in SystemFields)
                            {
                                if (excludeFields == null || Array.Find(excludeFields, s => s == systemField) == null)
                                {
                                    Update(meta.Name + "." + systemField, i); 
                                }
                            }

                        }
                    }
                }
            }

            if (BGColoringSettings.Enabled)
            {
                BGColoringSettings.Model.ForEachFieldsSetting(settings =>
                {
                    var meta = BGRepo.I.GetMeta(new BGId(settings.MetaId));
                    if (meta == null) return;

                    settings.ForEachFieldSetting(fieldSettings =>
                    {
                        var field = meta.GetField(new BGId(fieldSettings.FieldId));
                        if (field == null) return;
                        // Field coloring applies only to that field's cells; a mode not listed
                        // registers nothing.
                        switch (fieldSettings.Mode)
                        {
                            case BGColoringModelField.BGColoringModeEnum.SolidColor:
                                Update(field.FullName, new BGCellColorRendererSolidColor(fieldSettings));
                                break;
                            case BGColoringModelField.BGColoringModeEnum.EnumValueBased:
                                Update(field.FullName, new BGCellColorRendererEnum(fieldSettings, meta));
                                break;
                            case BGColoringModelField.BGColoringModeEnum.SingleRelationBased:
                                Update(field.FullName, new BGCellColorRendererRelation(fieldSettings, meta));
                                break;
                            case BGColoringModelField.BGColoringModeEnum.Code:
                                Update(field.FullName, new BGCellColorRendererCode(fieldSettings));
                                break;
                            case BGColoringModelField.BGColoringModeEnum.Graph:
                                Update(field.FullName, new BGCellColorRendererGraph(fieldSettings));
                                break;
                        }
                    });
                });

                BGColoringSettings.Model.ForEachEntitySetting(settings =>
                {
                    var meta = BGRepo.I.GetMeta(new BGId(settings.MetaId));
                    if (meta == null) return;
                    // Entity coloring covers every cell of a row, including system columns; there
                    // is no solid color case here.
                    switch (settings.Mode)
                    {
                        case BGColoringModelEntity.BGColoringModeEnum.EnumValueBased:
                            UpdateEnum(settings, meta); 
                            break;
                        case BGColoringModelEntity.BGColoringModeEnum.SingleRelationBased:
                            UpdateRelation(settings, meta); 
                            break;
                        case BGColoringModelEntity.BGColoringModeEnum.Code:
                            UpdateCode(settings, meta); 
                            break;
                        case BGColoringModelEntity.BGColoringModeEnum.Graph:
                            UpdateGraph(settings, meta); 
                            break;
                    }
                    
                });
            }

        }

        private static void UpdateEnum(BGColoringModelEntity settings, BGMetaEntity meta)
        {
            Update(meta, new BGCellColorRendererEnum(settings, meta));
        }

        private static void UpdateRelation(BGColoringModelEntity settings, BGMetaEntity meta)
        {
            Update(meta, new BGCellColorRendererRelation(settings, meta));
        }

        /// <summary>
        /// Each cell key gets its own wrapper, but all wrappers share one cache, so a row's color
        /// is computed once per entity and reused for every column.
        /// </summary>
        private static void Update(BGMetaEntity meta, BGCellColorRenderer dataModel)
        {
            var cache = new BGCellColorRendererCachedWithDelegate.EntityTextureCache();
            meta.ForEachField(field =>
            {
                Update(field.FullName, new BGCellColorRendererCachedWithDelegate(dataModel, cache));
            });

            foreach (var systemField in SystemFields)
            {
                Update(meta.Name + "." + systemField, new BGCellColorRendererCachedWithDelegate(dataModel, cache));
            }
        }
        
        private static void Update(string key, BGCellColorRenderer newValue)
        {
            // The higher priority becomes owner and the other becomes its delegate; on a tie the
            // existing one stays. For example, with existing 2 and new 1, the existing keeps the
            // key and delegates to the new one, replacing any earlier delegate. If a non-color
            // renderer wins, the new color renderer is dropped.
            if (Mappings.TryGetValue(key, out var lastValue))
            {
                if (lastValue.Priority >= newValue.Priority)
                {
                    if (lastValue is BGCellColorRenderer last) last.DelegateRenderer = newValue;
                }
                else
                {
                    Mappings[key] = newValue;
                    if (lastValue is BGCellColorRenderer last) newValue.DelegateRenderer = last;
                }
            }
            else
            {
                Mappings[key] = newValue;
            }
        }


        /// <summary>
        /// Used for renderers typed as the interface, such as the reflected ones; these never
        /// chain, and a new one replaces only a strictly lower priority.
        /// </summary>
        private static void Update(string key, BGEntityCellRendererI newValue)
        {
            if (Mappings.TryGetValue(key, out var lastValue) && lastValue.Priority >= newValue.Priority) return;
            Mappings[key] = newValue;
        }


        private static void UpdateCode(BGColoringModelEntity settings, BGMetaEntity meta)
        {
            // Skipped when there is no provider instance, whereas field coloring registers a code
            // renderer regardless.
            if (settings.ProviderInstance == null) return;
            Update(meta, new BGCellColorRendererCode(settings)); 
        }

        private static void UpdateGraph(BGColoringModelEntity settings, BGMetaEntity meta)
        {
            // Settings with no graph text register no renderer.
            if (settings.GraphModel == null || string.IsNullOrEmpty(settings.GraphModel.Graph)) return;
            Update(meta, new BGCellColorRendererGraph(settings)); 
        }


        public static BGEntityCellRendererI GetRenderer(string key)
        {
            // Returns null for keys that have no registered renderer.
            return Mappings.GetValueOrDefault(key);
        }
    }
}
