/*
 * Handles relation fields that point into several tables. A paste needs equal field types, a
 * non-system target and a target that relates to every table the source uses. The bytes are then
 * written as in the default processor.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;

namespace BansheeGz.BGDatabase.Editor
{
    [PublicAPI]
    public class BGCopyPasteProcessorManyTableRelation : BGCopyPasteProcessorDefault
    {
        public override bool IsSupported(BGField field)
        {
            return field is BGFieldManyRelationsSingleContract || field is BGFieldManyRelationsMultiple;
        }

        public override void Paste(BGField toField, BGEntity entity)
        {
            if (!BGReplacementUtils.AreFieldTypesEqual(fromField, toField)) ThrowIncompatible(toField);

            ThrowIfSystem(toField);

            //check if we have all the tables this field uses
            BGManyTablesRelationI sourceField = (BGManyTablesRelationI)fromField;
            BGManyTablesRelationI toManyRelation = (BGManyTablesRelationI)toField;

            if (!AreRelationsEqual(sourceField.RelatedMetas, toManyRelation.RelatedMetas)) ThrowIncompatible(toField);

            PasteInternal(toField, entity);
        }

        /// <summary>
        /// This is a subset check, not equality. Source [A] into target [A, B] passes. Source [A,
        /// B] into target [A] fails because B is missing. Order and extra target tables are
        /// ignored.
        /// </summary>
        private bool AreRelationsEqual(List<BGMetaEntity> sourceMetas, List<BGMetaEntity> toMetas)
        {
            return sourceMetas.All(toMetas.Contains);
        }
    }
}
