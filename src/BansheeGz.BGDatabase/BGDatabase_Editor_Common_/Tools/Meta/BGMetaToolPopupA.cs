/*
 * Base for tools that show their GUI in a popup of the size given by Size, placed at the mouse
 * position.
 */
namespace BansheeGz.BGDatabase.Editor
{
    public abstract class BGMetaToolPopupA : BGMetaToolA
    {
        protected abstract UnityEngine.Vector2 Size { get; }

        public override void Run(BGMetaEntity meta, UnityEngine.Vector2 currentMousePosition)
        {
            // The meta is captured so every redraw receives it.
            BGPopup.Popup(Name, Size.x, Size.y, popup => Gui(popup, meta), null, () => currentMousePosition);
        }

        protected abstract void Gui(BGPopup popup, BGMetaEntity meta);
    }
}
