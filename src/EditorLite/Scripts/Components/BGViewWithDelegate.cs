/*
 * Forwards drawing and disposal to a replaceable inner view; with no inner view set, it draws
 * nothing.
 */
namespace BansheeGz.BGDatabase.Editor
{
    public class BGViewWithDelegate : BGView
    {
        public BGView Delegate;

        public override void Gui()
        {
            Delegate?.Gui();
        }

        public override void Dispose()
        {
            base.Dispose();
            Delegate?.Dispose();
        }
    }
}
