namespace BansheeGz.BGDatabase.Editor
{
    public class BGSpriteEditorNoProtocol : BGSpriteEditor
    {
    }
}
