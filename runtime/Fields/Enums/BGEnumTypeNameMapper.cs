namespace BansheeGz.BGDatabase
{
    /// <summary>Knows the new full names of renamed enum types; an enum field whose type is not found asks every implementation</summary>
    public interface BGEnumTypeNameMapper
    {
        /// <summary>The new full name, null if the old name is unknown</summary>
        string Map(string oldName);
    }
}
