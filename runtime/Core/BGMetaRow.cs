/*
 * Plain table kind: it adds nothing to its base, and its constructors pass the repo, name and
 * optional id through.
 */
namespace BansheeGz.BGDatabase
{
    /// <summary>Plain table</summary>
    [MetaDescriptor(Name = "row", ManagerType = "BansheeGz.BGDatabase.Editor.BGMetaManagerRow")]
    public class BGMetaRow : BGMetaRowContract
    {
        public BGMetaRow(BGRepo repo, string name) : base(repo, name)
        {
        }

        public BGMetaRow(BGRepo repo, BGId id, string name) : base(repo, id, name)
        {
        }
    }
}
