namespace BansheeGz.BGDatabase.Ddl
{
    /// <summary>Templates of the DDL export</summary>
    public static class BGDdlGeneratorMessages
    {
        public static string CreateTable() => "CREATE TABLE {0}";
    }
}
