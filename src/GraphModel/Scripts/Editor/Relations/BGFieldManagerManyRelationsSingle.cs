/*
 * Provides the editor UI for a relation field where each entity points to one entity from any of
 * several allowed tables. It formats the field's settings as text and creates new fields bound to
 * one related table. For each entity it draws a button labelled with the linked entity's table and
 * name, with a sprite preview when that table has a sprite field. A click either navigates to the
 * linked entity or opens a selector limited to the allowed tables, and writes the choice back into
 * the field.
 */
using System.Collections.Generic;
using BansheeGz.BGDatabase.Editor;
using UnityEditor;
using UnityEngine;
using Object = UnityEngine.Object;

namespace BansheeGz.BGDatabase.Editor
{
    public class BGFieldManagerManyRelationsSingle : BGFieldManagerManyRelationsA
    {
        /// <summary>
        /// Produces a string such as ". Related [A, B], should ignore 'list order' Field? False. On
        /// entity delete mode: " followed by the field's delete mode.
        /// </summary>
        public override string SettingsToString(BGField field)
        {
            var relation = (BGFieldManyRelationsSingleContract) field;
            var reverse = relation.IsReversedListOrderIgnored;

            var metas = relation.RelatedMetas;
            string joinedMetas = "";
            for (int i = 0; i < metas.Count; i++)
            {
                var meta = metas[i];
                if (i != 0) joinedMetas += ", ";
                joinedMetas += meta.Name;
            }

            return ". Related [" + joinedMetas + "], should ignore 'list order' Field? " + reverse + ". " + $"On entity delete mode: {relation.OnEntityDeleteMode}";
        }

        public override void Edit(BGEntityViewContext context, BGField field, BGEntity entity, BGFieldViewContext fieldContext)
        {
            var relation = (BGFieldManyRelationsSingleContract) field;

            var isTrue = false;
            var text = "None";
            BGSpriteEditor.BGSpriteWithAttributes sprite = null;

            var related = relation[entity.Index];
            if (related != null)
            {
                var meta = related.Meta;

                
                //if there are sprites, use them
                var spriteField = BGSpriteEditor.GetSpriteField(meta);
                // The asset loader manager is looked up only when the table has a sprite field.
                var assetLoader = spriteField == null ? null : BGAssetLoaderManagerA.GetManager(spriteField.AssetLoader.GetType());

                
                BGField<string> nameField;
                // If the configured name field id does not resolve to a string field, the table's
                // built-in NameField is used instead.
                if (BGEditorUtility.IsMetaHasCustomNameField(meta))
                {
                    //if another Field is registered as Name Field - use it
                    nameField = (meta.GetField(BGSettingsEditor.Model.GetNameFieldId(meta.Id), false) as BGField<string>) ?? meta.NameField;
                }
                else
                {
                    nameField = meta.NameField;
                }
                
                
                string buttonText;
                if (!BGFieldManagerWithButtonA.GetTextFromTextProvider(ButtonTextProvider, field, entity, out buttonText))
                {
                    // An empty name falls back to the index, so entity 4 shows "Name#4". A table
                    // with no name field shows "N/A".
                    var name = nameField?[related.Index];
                    if (string.IsNullOrEmpty(name)) name = $"Name#{related.Index}";
                    text = meta.Name + ": " + (nameField == null ? "N/A" : name);
                }
                else
                {
                    text = buttonText;
                }

                sprite = BGSpriteEditor.GetSprite(spriteField, related, assetLoader);
            }

            // The preview layout is used only when a sprite was actually resolved. Otherwise a
            // plain button is drawn, styled as filled only when a linked entity exists.
            if (sprite != null && sprite.sprite != null)
            {
                void buttonGui() => isTrue = GUILayout.Button(text, BGFieldManagerWithButtonA.GetButtonStyle(fieldContext.Last, true), fieldContext.Options);

                void preview(Rect rect) => BGSpriteEditor.ShowValueWithAspectRatio(rect, sprite.sprite, true, (int) fieldContext.Height, true, false, sprite.editor.GetFilterMode(sprite.sprite, sprite.parentObject));

                BGEditorUtility.ButtonWithPreview(fieldContext, out var buttonRect, buttonGui, preview);
            }
            else isTrue = GUILayout.Button(text, BGFieldManagerWithButtonA.GetButtonStyle(fieldContext.Last, related != null), fieldContext.Options);

            if (!isTrue) return;

            context.SetLastEditRequestEntityId(entity.Id, field.Id);
            BGEditorUtility.ResetKeyboardControl();
            
            // Navigation is checked first. Editor mode reports the Inspector origin and every
            // other mode reports TableRelation. If navigation handles the click, no selector
            // opens.
            if (BGEntityNavigation.OnNavigationButtonPressed(related, context.Mode == BGEntityViewContext.ModeEnum.Editor ? BGEntityNavigation.EffectOrigin.Inspector : BGEntityNavigation.EffectOrigin.TableRelation)) return;
            
            // The selector lists only the allowed tables and opens at the current entity and its
            // table when one is linked. The chosen entity is assigned through the indexer.
            BGMetaManagerA.SelectEntity(value => relation[entity.Index] = value, it=>relation.RelatedMetas.Contains(it), related?.Meta, related);
        }

        /// <summary>
        /// The new field starts with a single related table, the one passed in.
        /// </summary>
        public override BGField NewField(BGMetaEntity meta, string name, BGMetaEntity related)
        {
            return new BGFieldManyRelationsSingle(meta, name, new List<BGMetaEntity>() {related});
        }
    }
}
