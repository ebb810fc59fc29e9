/*
 * Claims hashtable-contract fields but keeps the inherited Paste, so a value can only go back into
 * the field it was copied from.
 */
using JetBrains.Annotations;

namespace BansheeGz.BGDatabase.Editor
{
    [PublicAPI]
    public class BGCopyPasteProcessorHashtable : BGCopyPasteProcessorDefault
    {
        public override bool IsSupported(BGField field)
        {
            return field is BGFieldHashtableContract;
        }
    }
}
