/*
 * Default copy-paste processor that accepts any field. Copy snapshots one cell as bytes and
 * remembers its field. Paste writes those bytes back only into that same field, and Clear resets a
 * cell. Copy must run before Paste, because Paste reads the field and bytes that Copy stored.
 */
using System;
using BansheeGz.BGDatabase;
using JetBrains.Annotations;

namespace BansheeGz.BGDatabase.Editor
{
    [PublicAPI]
    public class BGCopyPasteProcessorDefault : BGCopyPasteProcessorA
    {
        protected byte[] value;
        protected BGField fromField;

        public override bool IsSupported(BGField field)
        {
            return true;
        }

        public override void Copy(BGField fromField, BGEntity entity)
        {
            this.fromField = fromField;
            // The bytes are taken at copy time, so later edits to the source cell don't change
            // what is pasted.
            value = fromField.ToBytes(entity.Index);
        }

        public override void Paste(BGField toField, BGEntity entity)
        {
            // This is a reference comparison: only the exact field that was copied is accepted,
            // and another field of the same type is refused.
            if (fromField != toField) ThrowIncompatible(toField);

            ThrowIfSystem(toField);

            PasteInternal(toField, entity);
        }

        public override void Clear(BGField fromField, BGEntity entity)
        {
            fromField.ClearValue(entity.Index);
        }

        protected void PasteInternal(BGField toField, BGEntity entity)
        {
            // A null snapshot is written as an empty byte segment rather than being passed on as
            // null.
            toField.FromBytes(entity.Index, new ArraySegment<byte>(value ?? Array.Empty<byte>()));
            toField.FireValueChanged(entity);
        }
    }
}
