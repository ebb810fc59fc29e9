/*
 * Paints background colors over entity table cells. RenderCell lets the default renderer draw the
 * cell, and then, on repaint events only, draws a texture from GetTexture over the returned rect.
 * When the primary renderer gives no texture, it falls back to DelegateRenderer. The concrete
 * renderers get the color from a fixed setting, an enum field value, a single relation target, a
 * code provider or a calculation graph. They keep 1x1 textures per color so textures are reused
 * across cells. The caching wrapper stores one result per entity id in a cache that can be shared
 * by every cell of a row.
 */
using System;
using System.Collections.Generic;
using BansheeGz.BGDatabase;
using UnityEngine;
using Object = UnityEngine.Object;

namespace BansheeGz.BGDatabase.Editor
{
    public abstract class BGCellColorRenderer : BGEntityCellRendererI
    {
        public BGColoringModelCell Settings { get; }
        /// <summary>
        /// Fallback that is consulted only when this renderer's GetTexture returns null; the
        /// provider assigns it when two color renderers claim the same cell.
        /// </summary>
        public BGCellColorRenderer DelegateRenderer;

        protected BGCellColorRenderer(BGColoringModelCell settings)
        {
            Settings = settings;
        }

        /// <summary>
        /// Decides which renderer owns a cell when several are registered for the same key.
        /// </summary>
        public int Priority => Settings.Priority;

        /// <summary>
        /// Null because color renderers are not matched through meta filters; the provider
        /// registers them from coloring settings.
        /// </summary>
        public BGEntityCellRendererFilter Filter => null;

        public virtual void Reset()
        {
            DelegateRenderer?.Reset();
        }

        public void RenderCell(BGEntityCellRendererContext context)
        {
            // The cell content is drawn on every event, but the color texture is drawn over the
            // returned rect only while repainting.
            var rect = context.RenderDefault();
            if (!BGEditorUtility.EventIsRepaint) return;

            var texture = GetTexture(context);

            if (texture == null && DelegateRenderer != null)
            {
                // Only the delegate's GetTexture is called, so a delegate's own DelegateRenderer
                // is not consulted here.
                texture = DelegateRenderer.GetTexture(context);
            }

            if (texture != null)
            {
                GUI.DrawTexture(rect, texture);
            }
        }

        public abstract Texture2D GetTexture(BGEntityCellRendererContext context);
    }
    
    /// <summary>
    /// Wraps a renderer and remembers its texture per entity id, so the wrapped renderer runs once
    /// per entity until Reset.
    /// </summary>
    public class BGCellColorRendererCachedWithDelegate : BGCellColorRenderer
    {
        public class EntityTextureCache
        {
            private readonly Dictionary<BGId, Texture2D> cache = new Dictionary<BGId, Texture2D>(); 
            public void Clear() => cache.Clear();
            public bool TryGetValue(BGId entityId, out Texture2D result) => cache.TryGetValue(entityId, out result);
            public void Add(BGId entityId, Texture2D texture) => cache[entityId] = texture;
        }

        /// <summary>
        /// Sentinel that is cached when the wrapped renderer returned null, so a "no color" answer
        /// is remembered instead of recomputed; it is shared by all wrappers.
        /// </summary>
        private static Texture2D emptyValueTexture;
        private readonly BGCellColorRenderer delegateRenderer;
        private readonly EntityTextureCache cache;

        public BGCellColorRendererCachedWithDelegate(BGCellColorRenderer delegateRenderer, EntityTextureCache cache) : base(delegateRenderer.Settings)
        {
            this.delegateRenderer = delegateRenderer;
            this.cache = cache;
        }

        public override void Reset()
        {
            base.Reset();
            // This cache instance may be shared with the wrappers of every other cell of the same
            // meta, so clearing it affects all of them.
            cache.Clear();
        }

        public override Texture2D GetTexture(BGEntityCellRendererContext context)
        {
            var emptyValue = EmptyValueTexture();
            // A cached texture that Unity has destroyed compares equal to null and is recomputed.
            // A cached sentinel yields null without calling the wrapped renderer.
            if (cache.TryGetValue(context.Entity.Id, out var cachedResult) && cachedResult != null)
            {
                return cachedResult != emptyValue ? cachedResult : null;
            }

            var result = delegateRenderer.GetTexture(context);
            cache.Add(context.Entity.Id, result != null ? result : emptyValue);

            return result;
        }

        

        private static Texture2D EmptyValueTexture()
        {
            if (emptyValueTexture != null) return emptyValueTexture;
            emptyValueTexture = BGEditorUtility.Texture1X1(Color.clear);
            return emptyValueTexture;
        }
    }
    
    public class BGCellColorRendererSolidColor : BGCellColorRenderer
    {
        private readonly BGColoringModelField dataModel;
        private Color textureColor;
        private Texture2D texture;

        public BGCellColorRendererSolidColor(BGColoringModelField settings) : base(settings)
        {
            dataModel = settings;
            textureColor = settings.Color;
            texture = BGEditorUtility.Texture1X1(textureColor);
        }

        public Texture2D Texture
        {
            get
            {
                // Rebuilds the texture when the configured color differs from the one it was made
                // with, destroying the previous texture first.
                if (texture == null || textureColor != dataModel.Color)
                {
                    textureColor = dataModel.Color;
                    if (texture != null) Object.DestroyImmediate(texture);
                    texture = BGEditorUtility.Texture1X1(textureColor);
                }

                return texture;
            }
        }

        public override Texture2D GetTexture(BGEntityCellRendererContext context)
        {
            return Texture;
        }
    }

    public class BGCellColorRendererEnum : BGCellColorRenderer
    {
        private readonly BGColoringModelCell dataModel;
        private readonly BGId metaId;
        private BGField enumField;
        private BGFieldEnumI enumFieldEnum;
        /// <summary>
        /// For each enum value, the color its texture was made for and the texture itself, so that
        /// a changed setting color can be detected.
        /// </summary>
        private readonly Dictionary<Enum, Tuple<Color, Texture2D>> textures = new Dictionary<Enum, Tuple<Color, Texture2D>>();

        public BGCellColorRendererEnum(BGColoringModelCell settings, BGMetaEntity meta) : base(settings)
        {
            dataModel = settings;
            metaId = meta.Id;

            UpdateEnumField();

            if (enumFieldEnum == null) return;

            // Prebuilds a texture for each configured enum constant, but only when the enum field
            // resolved.
            settings.EnumModelNotNull.ForEachEnumSetting(UpdateEnum);
        }

        /// <summary>
        /// Looks the field up from the id text in the settings. An id that does not parse clears
        /// both references, while a missing meta leaves them as they were.
        /// </summary>
        private void UpdateEnumField()
        {
            var meta = BGRepo.I.GetMeta(metaId);
            if (meta == null) return;

            if (BGId.TryParse(dataModel.EnumModelNotNull.EnumFieldId, out var id))
            {
                enumField = meta.GetField(id);
                enumFieldEnum = enumField as BGFieldEnumI;
            }
            else
            {
                enumField = null;
                enumFieldEnum = null;
            }
        }


        public override Texture2D GetTexture(BGEntityCellRendererContext context)
        {
            // Re-resolves when the field is unresolved or deleted, or when the settings now name a
            // different field.
            if (enumFieldEnum == null || enumField.IsDeleted || enumField.Id.ToString() != dataModel.EnumModelNotNull.EnumFieldId)
            {
                UpdateEnumField();
            }

            Enum value = null;
            if (enumFieldEnum != null) value = (Enum) enumField.GetValue(context.Entity.Index);

            if (value != null)
            {
                var setting = dataModel.EnumModelNotNull.GetEnumSetting(value);
                if (setting != null)
                {
                    // A texture is reused only if it was made for the setting's current color and
                    // still exists; otherwise the stale texture is destroyed and replaced.
                    if (textures.TryGetValue(value, out var textureAndColor) && textureAndColor != null && textureAndColor.Item1 == setting.Color &&
                        textureAndColor.Item2 != null)
                    {
                        return textureAndColor.Item2;
                    }

                    if (textureAndColor != null && textureAndColor.Item2 != null)
                    {
                        UnityEngine.Object.DestroyImmediate(textureAndColor.Item2);
                    }

                    var result = BGEditorUtility.Texture1X1(setting.Color);
                    textures[value] = new Tuple<Color, Texture2D>(setting.Color, result);
                    return result;
                }
            }


            return null;
        }

        private void UpdateEnum(BGColoringModelCell.BGColoringModelEnumBased enumSettings)
        {
            // The settings store the constant as a number; converting it to the field's enum type
            // makes the key match the values read from the field.
            var enumValue = (Enum) Enum.ToObject(enumFieldEnum.EnumType, enumSettings.Constant);
            textures[enumValue] = new Tuple<Color, Texture2D>(enumSettings.Color, BGEditorUtility.Texture1X1(enumSettings.Color));
        }
    }

    public class BGCellColorRendererRelation : BGCellColorRenderer
    {
        /// <summary>
        /// Key used for entities whose relation is empty, so the settings can give a color to "no
        /// value".
        /// </summary>
        public static readonly BGId NoValueId = new BGId(BGMetaManager.NoValueId);
        private readonly BGColoringModelCell dataModel;
        private readonly BGId metaId;
        private BGFieldRelationSingleContract relationField;
        private readonly Dictionary<BGId, Tuple<Color, Texture2D>> textures = new Dictionary<BGId, Tuple<Color, Texture2D>>();

        public BGCellColorRendererRelation(BGColoringModelCell settings, BGMetaEntity meta) : base(settings)
        {
            dataModel = settings;
            metaId = meta.Id;

            UpdateRelationField();

            if (relationField == null) return;

            settings.RelationModelNotNull.ForEachRelationSetting(UpdateRelation);
        }

        private void UpdateRelationField()
        {
            var meta = BGRepo.I.GetMeta(metaId);
            if (meta == null) return;

            if (BGId.TryParse(dataModel.RelationModelNotNull.RelationFieldId, out var id))
            {
                relationField = meta.GetField(id) as BGFieldRelationSingleContract;
            }
            else
            {
                relationField = null;
            }
        }


        public override Texture2D GetTexture(BGEntityCellRendererContext context)
        {
            if (relationField == null || relationField.IsDeleted || relationField.Id.ToString() != dataModel.RelationModelNotNull.RelationFieldId)
            {
                UpdateRelationField();
            }

            if (relationField == null) return null;

            var entity = relationField[context.Entity.Index];

            var id = entity?.Id ?? NoValueId;

            var setting = dataModel.RelationModelNotNull.GetRelationSetting(id);
            if (setting == null) return null;

            // Same color-checked reuse as the enum renderer: a cached texture serves only while
            // its color matches the setting.
            if (textures.TryGetValue(id, out var value) && value != null && value.Item1 == setting.Color && value.Item2 != null)
            {
                return value.Item2;
            }

            if (value != null && value.Item2 != null)
            {
                UnityEngine.Object.DestroyImmediate(value.Item2);
            }

            var result = BGEditorUtility.Texture1X1(setting.Color);
            textures[id] = new Tuple<Color, Texture2D>(setting.Color, result);
            return result;
        }


        private void UpdateRelation(BGColoringModelCell.BGColoringModelRelationBased settings)
        {
            // Settings whose id does not parse are skipped.
            if (!BGId.TryParse(settings.Id, out var id)) return;
            textures[id] = new Tuple<Color, Texture2D>(settings.Color, BGEditorUtility.Texture1X1(settings.Color));
        }
    }

    public class BGCellColorRendererCode : BGCellColorRenderer
    {
        /// <summary>
        /// Keyed by Color32, so colors that are equal after 8-bit rounding share one texture.
        /// </summary>
        private readonly Dictionary<Color32, Texture2D> cache = new Dictionary<Color32, Texture2D>();
        private readonly BGCellColorProvider codeProvider;

        public BGCellColorRendererCode(BGColoringModelCell settings) : base(settings)
        {
            codeProvider = settings.ProviderInstance;
        }


        public override Texture2D GetTexture(BGEntityCellRendererContext context)
        {
            // No provider, or a null color from it, means no background.
            var color = codeProvider?.GetColor(context);
            if (color == null) return null;

            if (cache.TryGetValue(color.Value, out var result))
            {
                // An entry whose texture was destroyed is rebuilt and stored again.
                return result != null ? result : CreateTexture(color.Value);
            }

            return CreateTexture(color.Value);
        }

        private Texture2D CreateTexture(Color color)
        {
            var result = BGEditorUtility.Texture1X1(color);
            cache[color] = result;
            return result;
        }
    }

    public class BGCellColorRendererGraph : BGCellColorRenderer
    {
        protected readonly BGCalcGraph graph;
        private readonly Dictionary<Color32, Texture2D> cache = new Dictionary<Color32, Texture2D>();

        public BGCellColorRendererGraph(BGColoringModelCell settings) : base(settings)
        {
            // The graph is built only when the settings carry non-blank graph text; without it
            // GetTexture always returns null.
            if (settings?.GraphModel != null && !string.IsNullOrWhiteSpace(settings.GraphModel.Graph))
            {
                graph = BGCalcGraph.ExistingGraph();
                graph.FromJsonString(settings.GraphModel.Graph);
            }
        }

        public override Texture2D GetTexture(BGEntityCellRendererContext context)
        {
            if (graph == null) return null;

            Color result;
            // The context comes from a pool and is returned in finally, even if graph execution
            // throws.
            var graphContext = BGCalcFlowContext.Get();
            try
            {
                graphContext.CurrentEntity = context.Entity;
                graphContext.Graph = graph;
                graphContext.GraphType = BGCalcGraphTypeEnum.DoesNotMatter;
                result = graph.Execute<Color>(graphContext);
            }
            finally
            {
                BGCalcFlowContext.Return(graphContext);
            }

            // An almost fully transparent result counts as no color. For example, alpha 0 returns
            // null and creates no texture.
            if (result.a < 0.0001) return null;

            if (cache.TryGetValue(result, out var texture))
            {
                return texture != null ? texture : CreateEntityTexture(result);
            }

            return CreateEntityTexture(result);
        }

        private Texture2D CreateEntityTexture(Color color)
        {
            var result = BGEditorUtility.Texture1X1(color);
            cache[color] = result;
            return result;
        }
    }
}
