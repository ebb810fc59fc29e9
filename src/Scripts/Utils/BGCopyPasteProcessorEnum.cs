/*
 * Pastes between different enum fields as long as both have the same enum type. The byte snapshot
 * and the write come from the default processor.
 */
using System;
using BansheeGz.BGDatabase;
using JetBrains.Annotations;

namespace BansheeGz.BGDatabase.Editor
{
    [PublicAPI]
    public class BGCopyPasteProcessorEnum : BGCopyPasteProcessorDefault
    {
        public override bool IsSupported(BGField field)
        {
            return field is BGFieldEnumI;
        }

        public override void Paste(BGField toField, BGEntity entity)
        {
            //need to check thet enum is the same
            if (!(toField is BGFieldEnumI toEnum)) throw new Exception("Must be the same TODO");

            ThrowIfSystem(toField);

            // The cast works because Copy stored a field that this processor supports, which is
            // always an enum field.
            if (((BGFieldEnumI)fromField).EnumType != toEnum.EnumType) throw new Exception("Enum type mismatch");

            PasteInternal(toField, entity);
        }
    }
}
