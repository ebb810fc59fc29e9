/*
 * Pastes between different enum-list fields when both lists use the same enum type, writing bytes
 * as the default processor does.
 */
using JetBrains.Annotations;

namespace BansheeGz.BGDatabase.Editor
{
    [PublicAPI]
    public class BGCopyPasteProcessorEnumList : BGCopyPasteProcessorDefault
    {
        public override bool IsSupported(BGField field)
        {
            return field is BGFieldEnumList;
        }

        public override void Paste(BGField toField, BGEntity entity)
        {
            //need to check that enum is the same
            BGFieldEnumList toEnum = toField as BGFieldEnumList;
            if (toEnum == null) ThrowIncompatible(toField);

            ThrowIfSystem(toField);

            // A target list over a different enum type is refused.
            if (((BGFieldEnumList)fromField).EnumType != toEnum.EnumType) ThrowIncompatible(toField);

            PasteInternal(toField, entity);
        }
    }
}
