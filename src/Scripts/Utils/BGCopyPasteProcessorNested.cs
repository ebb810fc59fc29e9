/*
 * Copies a nested field's child entities as one unit. Copy clones the cell's children,
 * recursively, into a private in-memory BGRepo. Paste deletes the target cell's children and
 * rebuilds them from that snapshot under the target entity. CopyListOfEntities serves both
 * directions: it builds the per-field copy actions once per table, then runs them for each entity,
 * setting the parent relation first when a parent is given.
 */
using System;
using System.Collections.Generic;
using BansheeGz.BGDatabase;
using JetBrains.Annotations;

namespace BansheeGz.BGDatabase.Editor
{
    [PublicAPI]
    public class BGCopyPasteProcessorNested : BGCopyPasteProcessorA
    {
        private BGFieldNested sourceField;
        private BGRepo sourceRepo;

        public override bool IsSupported(BGField field)
        {
            return field is BGFieldNested;
        }

        public override void Copy(BGField sourceField, BGEntity entity)
        {
            this.sourceField = (BGFieldNested)sourceField;
            // A new repo is created on every Copy, so the snapshot is separate from the live data
            // and later edits don't alter what is pasted.
            sourceRepo = new BGRepo();

            CopyListOfEntities(this.sourceField[entity.Index], sourceRepo);
        }

        public override void Clear(BGField fromField, BGEntity entity)
        {
            BGFieldNested field = (BGFieldNested)fromField;
            List<BGEntity> toDelete = field[entity.Index];
            if (!toDelete.IsEmpty())
                //Delete all the nested entities
                field.NestedMeta.DeleteEntities(toDelete);
        }

        public override void Paste(BGField toField, BGEntity entity)
        {
            if (sourceField != toField) throw new Exception("Hello to you, too, compiler");

            ThrowIfSystem(toField);

            // Suppose the snapshot has no meta with this id, for example because the copied list
            // was empty and CopyListOfEntities returned before creating one. The paste then does
            // nothing and the target keeps its children.
            BGMetaEntity nested = sourceRepo.GetMeta(sourceField.NestedMeta.Id);

            if (nested != null)
            {
                // Existing children are deleted first, so the paste replaces the list instead of
                // adding to it.
                Clear(toField, entity);

                CopyListOfEntities(nested.EntitiesToList(), toField.Repo, entity);

                toField.FireValueChanged(entity);
            }
        }

        /// <summary>
        /// With parentEntity null (the Copy direction), new entities keep their source ids. With a
        /// parent (the Paste direction), they get new ids and their nested relation points to that
        /// parent.
        /// </summary>
        private static void CopyListOfEntities(List<BGEntity> source, BGRepo toRepo, BGEntity parentEntity = null)
        {
            if (source.IsEmpty()) return;

            List<Action<BGEntity, BGEntity>> actionList = new List<Action<BGEntity, BGEntity>>();
            BGMetaEntity metaEntity = source[0].Meta;
            // The target table is looked up by name. If it is missing, a clone of its structure is
            // created in the target repo, leaving out whatever the localization filter excludes.
            BGMetaEntity toNested = toRepo.GetMeta(metaEntity.Name);
            if (toNested == null)
                //not found, make an empty clone
                toNested = metaEntity.CloneTo(toRepo, null, c => !BGLocalizationEditorUglyHacks.ExcludedFromBatchUpdate(c));

            //fields that must be copied
            metaEntity.ForEachField(
                field =>
                {
                    //target field
                    BGField target = toNested.GetField(field.Id, true);

                    // Source fields with no counterpart in the target table are skipped, and their
                    // values are not carried over.
                    if (target == null)
                        //no such field in target, skip
                        return;

                    // Nested fields become recursive copies. The relation to the parent is
                    // inserted at index 0 so it is set before anything else. All other fields
                    // append a plain cell copy.
                    if (field is BGFieldNested sourceNested)
                    {
                        //for nested just copy the list
                        actionList.Add((sourceEntity, nestedTargetEntity) =>
                        {
                            List<BGEntity> nestedSourceList = sourceNested[sourceEntity.Index];
                            // Recursion goes into the new entity's repo. The new entity becomes
                            // the parent only when a parent is in use, so the Copy direction stays
                            // parent-free at every depth.
                            CopyListOfEntities(nestedSourceList, nestedTargetEntity.Repo,
                                parentEntity != null ? nestedTargetEntity : null);
                        });
                    }
                    else
                        //regular field
                    {
                        //relation to the parent entity - we HAVE to set it first!!
                        if (parentEntity != null && target is BGFieldRelationSingleContract targetSingleRelation &&
                            BGMetaNested.IsNestedRelation(targetSingleRelation))
                            actionList.Insert(0, (sourceEntity, nestedTargetEntity) =>
                                targetSingleRelation[nestedTargetEntity.Index] = parentEntity);
                        else
                            actionList.Add(CreateRegular(field, target));
                    }
                });

            //now - for each entity
            foreach (BGEntity sourceEntity in source)
            {
                // The actions run in list order, so the parent-relation action at index 0 runs
                // before any field value is copied.
                BGEntity nestedTargetEntity = parentEntity == null
                    //this is our root entity, can take care of it's index
                    ? toNested.NewEntity(sourceEntity.Id)
                    : toNested.NewEntity();

                //do all the actions!
                foreach (Action<BGEntity, BGEntity> action in actionList)
                    action(sourceEntity, nestedTargetEntity);
            }
        }

        /// <summary>
        /// Copies one cell per call through CopyValue, from the source entity's index to the new
        /// entity's index, so it works across the two repos.
        /// </summary>
        private static Action<BGEntity, BGEntity> CreateRegular(BGField sourceField, BGField toField)
        {
            return (sourceEntity, targetEntity) =>
                toField.CopyValue(new BGCopyCellRequest(sourceField, sourceEntity.Index, targetEntity.Index));
        }
    }
}
