namespace BansheeGz.BGDatabase
{
    /// <summary>Marks a class that formats values of type T for display; a field names one in CustomStringFormatterTypeAsString</summary>
    public interface BGStringFormatter<T>
    {
    }
}
