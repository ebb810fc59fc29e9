/*
 * Setting true marks the close as requested and closes at once; setting false only clears the
 * mark.
 */
namespace BansheeGz.BGDatabase.Editor
{
    public partial class BGPopup2
    {
        /// <summary>Closes the popup from code</summary>
        public bool IsClosed
        {
            set
            {
                closeRequested = value;
                if (value) Close();
            }
        }
    }
}
