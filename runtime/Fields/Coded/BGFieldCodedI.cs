namespace BansheeGz.BGDatabase
{
    /// <summary>A field whose values are computed by the user's class</summary>
    public interface BGFieldCodedI
    {
        /// <summary>The field's delegate (an instance of its DelegateClass), null if it has none</summary>
        object DelegateInstance { get; }
    }
}
