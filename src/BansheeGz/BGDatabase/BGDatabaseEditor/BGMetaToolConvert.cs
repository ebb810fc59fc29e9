/*
 * Base class for tools that convert a table by copying it into a temporary repository and cloning
 * the result back. DoRun first refuses tables whose root or nested tables contain localized
 * fields. It then records the views, the incoming relation fields with their data, and the meta
 * and field order. Next, subclass hooks build the temporary copy, and every meta passing
 * RestorationMetaFilter is cloned into the target repository. Finally the saved views and fields
 * are restored, AfterRestoration runs, and the recorded orders are reapplied by swapping.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using UnityEditor;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>
    /// Abstract convert tool
    /// </summary>
    [UsedImplicitly(ImplicitUseTargetFlags.WithMembers), PublicAPI]
    public abstract partial class BGMetaToolConvertA : BGMetaToolPopupA
    {
        protected abstract string Description { get; }

        protected abstract void Gui(BGMetaEntity popup);

        protected abstract void BeforeCopying(BGMetaEntity rootMeta);

        protected abstract void AfterRestoration(BGRepo repo);

        protected abstract BGRepo CopyToTemp(BGMetaEntity rootMeta);
        
        /// <summary>
        /// Every snapshot is taken before CopyToTemp, because the copy and clone steps may recreate
        /// the table and its relation fields.
        /// </summary>
        private void DoRun(BGMetaEntity meta)
        {
            BGRepo targetRepo = meta.Repo;

            //prepare for copying
            BeforeCopying(meta);
            
            //check localized fields
            Iterate(meta, true, entity => entity.ForEachField(field =>
            {
                // The exception aborts the conversion before any snapshot or copy is made.
                if (!BGLocalizationEditorUglyHacks.IsLocalizedField(field)) return;
                throw new Exception(BGStr.LE_.UnableToConvert() + field.FullName);
            }));
            
            //collect views and statuses of target meta
            List<ViewRestorer> metaViews = new List<ViewRestorer>();
            targetRepo.ForEachView(view =>
            {
                //view is not relevant
                if (!view.Metas.Contains(meta)) return;

                //record
                metaViews.Add(new ViewRestorer(view));
            });

            //collect external references and restoration plan
            var metaIncomingFields = new Dictionary<BGId, List<BGId>>();
            // Keyed by field id, so a field pointing at both the root and a nested table is saved
            // only once.
            var fieldReferencesMap = new Dictionary<BGId, FieldRestorer>();
            Iterate(meta, true, entity =>
            {
                //collect by field
                List<BGAbstractRelationI> incomingFields = entity.RelationsInboundNullable;
                if (incomingFields == null) return;

                foreach (BGAbstractRelationI incomingField in incomingFields)
                {
                    //cast field
                    BGField field = (BGField) incomingField;

                    //request regular fields only
                    if (field is BGFieldNested) continue;

                    //collect info - meta fields
                    if (!metaIncomingFields.ContainsKey(field.MetaId))
                    {
                        // Records the full field order of each table that owns an incoming
                        // reference, so the order can be rebuilt after fields are recreated.
                        var fieldIds = new List<BGId>(field.Meta.CountFields);
                        field.Meta.ForEachField(f => fieldIds.Add(f.Id));
                        metaIncomingFields.Add(field.MetaId, fieldIds);
                    }

                    //collect fields restoration info
                    if (!fieldReferencesMap.ContainsKey(field.Id)) 
                        fieldReferencesMap.Add(field.Id, new FieldRestorer(field));
                }
            });
            
            // Meta order of the whole repository before conversion, reapplied at the end.
            List<BGId> metaIds = new List<BGId>();
            targetRepo.ForEachMeta(repoMeta =>
            {
                //save metas order
                metaIds.Add(repoMeta.Id);
            });
            
            //clone from main to temp repo 
            BGRepo tempRepo= CopyToTemp(meta);


            //restore entities by copying from temp repo
            tempRepo.ForEachMeta(tempMeta =>
            {
                tempMeta.CloneTo(targetRepo, null, null, true);
            }, RestorationMetaFilter);

            //restore external references
            foreach (ViewRestorer metaView in metaViews) metaView.Restore();
            // Fields are restored after views and before AfterRestoration.
            foreach (var fieldPair in fieldReferencesMap)
            {
                fieldPair.Value.Restore();
            }
            
            //do additional steps 
            AfterRestoration(targetRepo);
            

            //restore fields order
            foreach (var metaFieldsPair in metaIncomingFields)
            {
                BGMetaEntity brokenMeta = targetRepo.GetMeta(metaFieldsPair.Key);
                List<BGId> fieldIds = metaFieldsPair.Value;
                // The saved ids are walked in order, and each found field is swapped into the next
                // slot. For ids [A,B,C] at indexes A=2, B=0, C=1, the first swap of 2 and 0 puts A
                // first and C second. The next swap of 2 and 1 gives A, B, C. Ids with no field
                // are skipped without advancing the slot.
                int index = 0;
                for (int i = 0; i < fieldIds.Count; i++)
                {
                    BGId id = fieldIds[i];
                    var field = brokenMeta.GetField(id, false);
                    if (field == null) continue;
                    if (field.Index > index) brokenMeta.SwapFields(field.Index, index);
                    index++;
                }
            }

            //restore meta order
            for (var i = 0; i < metaIds.Count; i++)
            {
                BGId id = metaIds[i];
                var brokenMeta = targetRepo.GetMeta(id);
                // Meta order is restored with the same forward swapping, using each meta's saved
                // position i.
                if (brokenMeta.Index > i) targetRepo.SwapMetas(brokenMeta.Index, i);
            }
        }

        /// <summary>
        /// By default every temporary meta is cloned back.
        /// </summary>
        protected virtual bool RestorationMetaFilter(BGMetaEntity obj)
        {
            return true;
        }

        /// <summary>
        /// Iterate
        /// </summary>
        /// <param name="rootMeta"></param>
        /// <param name="includeRoot"></param>
        /// <param name="action"></param>
        protected static void Iterate(BGMetaEntity rootMeta, bool includeRoot, Action<BGMetaEntity> action)
        {
            if (includeRoot) action(rootMeta);

            // Depth-first walk: each nested-contract field's table is passed to action, then its
            // own nested tables. The root table is included only when includeRoot is true.
            rootMeta.ForEachField(field =>
            {
                var subMeta=((BGFieldNestedContract) field).NestedMeta;
                action(subMeta);
                Iterate(subMeta, false, action);
            }, field => field is BGFieldNestedContract);
        }

        private static ArraySegment<byte> ToSegment(byte[] array)
        {
            if (array != null) return new ArraySegment<byte>(array);
            // A null byte array becomes an empty segment, so ConfigFromBytes and FromBytes receive
            // zero-length input.
            return new ArraySegment<byte>(Array.Empty<byte>(), 0, 0);
        }
        
        /// <summary>
        /// Captures the view's included meta ids at construction, and Restore adds each of them
        /// back to the view's mappings.
        /// </summary>
        private class ViewRestorer
        {
            private readonly BGMetaView view;
            private readonly BGId[] included;
            public ViewRestorer(BGMetaView view)
            {
                this.view = view;
                included = view.Mappings.IncludedMetas;
            }

            public void Restore()
            {
                foreach (var id in included) view.Mappings.Add(id);
            }
        }

        /// <summary>
        /// Snapshot of one relation field: its repository, owning table, id, name, default value,
        /// required flag, type name, serialized config and one byte array per entity.
        /// </summary>
        private class FieldRestorer
        {
            private readonly BGRepo repo;
            
            private readonly BGId metaId;
            private readonly BGId id;

            private readonly string name;
            private readonly string defaultValue;
            private readonly bool required;

            private readonly string typeName;
            private readonly byte[] bytes;
            private readonly List<byte[]> data;

            /// <summary>
            /// Create info object before actualization from which to restore
            /// </summary>
            /// <param name="field"></param>
            public FieldRestorer(BGField field)
            {
                repo = field.Repo;
                metaId = field.MetaId;
                id = field.Id;
                name = field.Name;
                defaultValue = field.DefaultValue;
                required = field.Required;

                typeName = BGReplacementUtils.GetFieldType(field).FullName;
                
                //save config
                bytes = field.ConfigToBytes();
                
                //save data
                data = new List<byte[]>(field.Meta.CountEntities);
                foreach (var entity in field.Meta)
                {
                    // Restore reads these back by data[entity.Index], so an entity index at or
                    // beyond the saved count throws.
                    data.Add(field.ToBytes(entity.Index));
                }
            }
            
            /// <summary>
            /// Finish saving by actualization of field
            /// </summary>
            public void Restore()
            {
                //get meta
                BGMetaEntity meta = repo.GetMeta(metaId);
                // The owning table must exist in the repository again after the clone-back step.
                if (meta == null) throw new Exception(string.Format(BGStr.LE_.CantFindMetaById(), metaId));

                //actualize field
                BGField field = meta.GetField(id, false);
                // A missing field is recreated under its old id with the saved type, config, name,
                // default value and required flag. An existing field only gets its config
                // reloaded.
                if (field == null) field=BGField.Create(meta, typeName, id, name, ToSegment(bytes), false, null, defaultValue, required);
                else field.ConfigFromBytes(ToSegment(bytes));
                
                //save data
                field.Meta.ForEachEntity(entity=> field.FromBytes(entity.Index, ToSegment(data[entity.Index])));
            }
        }
    }
}
