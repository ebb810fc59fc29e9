/*
 * Holds the byte array and nullable field editors' texts: header brackets, a Base64 hint and a
 * cast-failure format taking field, type and target type.
 */
namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>Texts of the byte array and nullable field editors</summary>
    public static class Messages
    {
        public const string nullValue = "null";
        public const string emptyValue = "";
        public const string arrayByteHeader = "byte[";
        public const string arrayByteTail = "]";
        public const string arrayByteHelpText = " (Base64)";
        public const string castFailed = "Field {0} of type {1} can not be cast to {2}";
        public const string plus = "+";
    }
}
