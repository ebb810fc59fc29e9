namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>A folder the user added to the tree (stored as a user node of BGTreeModelForGui)</summary>
    public class BGTreeViewDbNodeFolder : BGTreeViewDbNodeA
    {
        private readonly BGTreeModelForGui.UserNode userNode;

        public BGTreeViewDbNodeFolder(BGTreeModelForGui.UserNode userNode)
        {
            this.userNode = userNode;
        }

        public override BGId Id => BGId.Parse(userNode.Id);

        protected override string GetName() => userNode.Name;

        public new string Name
        {
            get => userNode.Name;
            set => userNode.Name = value;
        }
    }
}
