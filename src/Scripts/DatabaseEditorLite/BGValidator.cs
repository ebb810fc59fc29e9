namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>Shared helpers of the validators</summary>
    public static class BGValidator
    {
        /// <summary>Adds the same error to all the logs</summary>
        public static void Add(BGValidationLog[] logs, string message, params object[] parameters)
        {
            if (logs == null) return;
            foreach (var log in logs) log?.Add(message, parameters);
        }
    }
}
