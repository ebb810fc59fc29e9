namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>
    /// Window draws a semi-transparent overlay to indicate the loss of input focus
    /// </summary>
    public interface BGWindowWithAttenuation
    {
        /// <summary>
        /// True while the focus-loss overlay should be drawn.
        /// </summary>
        bool Attenuate { get; set; }
    }
}
