/*
 * Lists the two editor skin choices, Light and Dark, as an enum.
 */
namespace BansheeGz.BGDatabase.Editor
{
    public enum BGGuiSkin { Light, Dark }
}
