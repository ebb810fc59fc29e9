namespace BansheeGz.BGDatabase.Editor
{
    public partial class BGSpriteEditorNoProtocol : BGSpriteEditor
    {
    }
}
