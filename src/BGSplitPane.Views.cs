namespace BansheeGz.BGDatabase.Editor
{
    public partial class BGSplitPane<L, R>
    {
        //subclasses that set LeftView/RightView themselves
        protected BGSplitPane() : this(null, null)
        {
        }
    }
}
