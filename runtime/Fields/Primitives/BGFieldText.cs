/*
 * A concrete multi-line text field named "text" in the Primitive folder. It adds only the
 * descriptor to BGFieldTextContract.
 */
namespace BansheeGz.BGDatabase
{
    /// <summary>Multi-line texts</summary>
    [FieldDescriptor(Name = "text", Folder = "Primitive", ManagerType = "BansheeGz.BGDatabase.Editor.BGFieldManagerText")]
    public class BGFieldText : BGFieldTextContract
    {
        public BGFieldText(BGMetaEntity meta, string name) : base(meta, name)
        {
        }

        public BGFieldText(BGMetaEntity meta, BGId id, string name) : base(meta, id, name)
        {
        }
    }
}
