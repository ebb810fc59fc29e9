namespace BansheeGz.BGDatabase
{
    /// <summary>Formats values of type T for display; a field names one in CustomStringFormatterTypeAsString</summary>
    public interface BGStringFormatter<T>
    {
        /// <summary>The value as the text to show</summary>
        string ToString(T value);
    }
}
