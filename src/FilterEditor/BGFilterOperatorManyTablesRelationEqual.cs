/*
 * Filters a field that can point to rows of several tables, keeping the entities whose reference
 * matches the single row the user picked. The selection is held as a BGRowRef, saved as JSON
 * through ConfigToString, restored through ConfigFromString, and chosen with an editor button in
 * Gui. GetError reports a field of the wrong kind or a missing selection, and Filter then lets
 * every entity through unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BansheeGz.BGDatabase;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
    public class BGFilterOperatorManyTablesRelationEqual : BGFilterOperatorA
    {
        /// <summary>
        /// An empty value means no row has been chosen yet.
        /// </summary>
        private BGRowRef entity;

        public override string Name => "selected";

        public override bool Support(BGField field)
        {
            return field is BGFieldManyRelationsSingleContract;
        }

        public override string GetError(BGFilterFunction function)
        {
            if (!(function.Field is BGFieldManyRelationsSingleContract))
            {
                return "Operator can't be applied for this field";
            }

            return entity.IsEmpty ? "Entity is not selected" : null;
        }

        public override List<BGEntity> Filter(List<BGEntity> entities, BGFilterFunction function)
        {

            // A wrong field type or a missing selection returns the input list as is, so no rows
            // are removed.
            if (!(function.Field is BGFieldManyRelationsSingleContract field))
            {
                return entities;
            }

            if (entity.IsEmpty)
            {
                return entities;
            }

            return entities.FindAll(a =>
            {
                var value = field[a.Index];
                // Both the table id and the row id must match, because this field can reference
                // rows from more than one table.
                return value != null && value.MetaId == this.entity.MetaId && value.Id == this.entity.EntityId;
            });
        }

        public override string ConfigToString()
        {
            return entity.IsEmpty ? null : entity.ToJson();
        }

        public override void ConfigFromString(string config)
        {
            // Resetting to Empty first means a null or empty config clears any earlier selection.
            entity = BGRowRef.Empty;
            if (string.IsNullOrEmpty(config))
            {
                return;
            }
            entity = new BGRowRef(config);
        }

        public override void Gui(BGFilterFunction filterFunction)
        { 
            BGEditorUtility.Horizontal(() =>
            {
                BGEditorUtility.Label("Entity:", 120);
                if (!(filterFunction.Field is BGFieldManyRelationsSingleContract field))
                {
                    BGEditorUtility.Label("Operator can't be applied for this field");
                    return;
                }
                var buttonText = "Select entity";

                var value = this.entity;
                var e = value.GetEntity(field.Repo);
                if (e != null)
                {
                    buttonText = BGEditorUtility.GetEntityName(e);
                }

                if (!BGEditorUtility.Button(buttonText)) return;

                // The picker only offers tables listed in field.RelatedMetas. A null pick clears
                // the selection.
                BGMetaManagerA.SelectEntity(entity => this.entity = entity == null ? BGRowRef.Empty : new BGRowRef(entity.MetaId, entity.Id), metaEntity => field.RelatedMetas.Contains(metaEntity));
            });
        }

        public override string ToString(BGFilterFunction function)
        {
            // Starts from BGRowRef's own text, then swaps in the entity's display name once the
            // row resolves in the field's repository.
            var value = entity.IsEmpty
                ? "not selected"
                : entity.ToString(function.Field?.Repo);


            if (entity.IsEmpty || !(function.Field is BGFieldManyRelationsSingleContract field))
            {
                return Name + ": " + value;
            }

            var selected = entity.GetEntity(field.Repo);
            if (selected != null)
            {
                value = BGEditorUtility.GetEntityName(selected);
            }

            return Name + ": " + value;
        }
    }
}
