namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>
    /// Providers build a fresh response per call. The shown providers only set Text.
    /// </summary>
    public class BGButtonTextResponse
    {
        //external settings can tell us not to display a name, idf we want to
        public bool Empty;

        //text to display inside the ...box
        public string Text;
    }
}
