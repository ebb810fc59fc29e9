/*
 * Holds the spreadsheet id, the application name and the credential strings for reaching a Google
 * spreadsheet. It adds no behavior of its own and keeps the base class's default of allowing both
 * export and import.
 */
namespace BansheeGz.BGDatabase
{
    /// <summary>A Google spreadsheet, with the credentials to reach it</summary>
    public class BGDsGoogleSheets : BGDataSource
    {
        public string SpreadSheetId { get; set; }
        public string ApplicationName { get; set; }
        public string APIKey { get; set; }
        public string ClientId { get; set; }
        public string ClientSecret { get; set; }
        public string ClientEmail { get; set; }
        public string PrivateKey { get; set; }
        public string AccessToken { get; set; }
        public string RefreshToken { get; set; }
    }
}
