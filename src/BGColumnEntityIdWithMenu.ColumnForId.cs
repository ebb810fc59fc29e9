namespace BansheeGz.BGDatabase.Editor
{
    public partial class BGColumnEntityIdWithMenu : BGColumnForId
    {
    }
}
