/*
 * Handles single and multiple relation fields that point to one table. A paste needs equal field
 * types, a non-system target and the same related table. The bytes are then written as the default
 * processor does.
 */
using JetBrains.Annotations;

namespace BansheeGz.BGDatabase.Editor
{
    [PublicAPI]
    public class BGCopyPasteProcessorSingleTableRelation : BGCopyPasteProcessorDefault
    {
        public override bool IsSupported(BGField field)
        {
            return field is BGFieldRelationSingleContract || field is BGFieldRelationMultipleContract;
        }

        public override void Paste(BGField toField, BGEntity entity)
        {
            if (!BGReplacementUtils.AreFieldTypesEqual(fromField, toField)) ThrowIncompatible(toField);

            ThrowIfSystem(toField);

            // The related tables are compared as instances: a relation to any other table is
            // refused.
            BGRelationI sourceField = (BGRelationI)fromField;
            BGRelationI toRelation = (BGRelationI)toField;

            //check if table is the same
            if (sourceField.RelatedMeta != toRelation.RelatedMeta) ThrowIncompatible(toField);

            PasteInternal(toField, entity);
        }
    }
}
