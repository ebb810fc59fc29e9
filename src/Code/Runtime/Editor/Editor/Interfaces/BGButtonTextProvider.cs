namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>
    /// I provide ui editor extension button value
    /// </summary>
    public interface BGButtonTextProviderI
    {
        /// <summary>
        /// Return empty or null to use field text as button text
        /// </summary>
        /// <param name="request">request with field, entity being rendered and field render context</param>
        /// <returns>button text</returns>
        BGButtonTextResponse GetButtonText(BGButtonTextRequest request);
    }


    /// <summary>
    /// Kept apart from BGButtonTextProviderI, so a provider implements Init only when it needs the
    /// editor context carried by the init request.
    /// </summary>
    public interface BGButtonTextProviderInitializableI
    {
        /// <summary>
        /// Allows provider to use editor context
        /// </summary>
        /// <param name="initRequest">init request with editor context</param>
        void Init(BGButtonTextInitRequest initRequest);
    }

    /// <summary>
    /// Adds parameters support from BGButtonTextProviderAttribute
    /// </summary>
    public interface BGButtonTextProviderWithParameters
    {
        /// <summary>
        /// parameters from BGButtonTextProviderAttribute
        /// </summary>
        string[] Parameters { get; }
    }
}
