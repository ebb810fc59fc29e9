using System;

namespace BansheeGz.BGDatabase
{
    /// <summary>The editor's settings of one field: where the text of its popup button comes from (a provider class with parameters, or a calc graph)</summary>
    [Serializable]
    public class BGFieldConfigModel
    {
        public enum BTModeEnum
        {
            Class,
            Graph
        }

        public BTModeEnum BTMode;
        public string BTProviderClass;
        public BGHashtableForSerialization<string, string> BTParameters = new BGHashtableForSerialization<string, string>();
        public string BTGraph;
    }
}
