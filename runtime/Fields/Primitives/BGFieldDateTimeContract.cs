/*
 * Adds an optional CustomFormat setting to DateTime fields and saves it as the field's entire
 * config text. The values themselves are handled by BGFieldValueA<DateTime>.
 */
using System;

namespace BansheeGz.BGDatabase
{
    /// <summary>Dates and times; CustomFormat (a .NET date format) is how the editor shows them</summary>
    public abstract class BGFieldDateTimeContract : BGFieldValueA<DateTime>
    {
        protected BGFieldDateTimeContract(BGMetaEntity meta, string name) : base(meta, name)
        {
        }

        protected BGFieldDateTimeContract(BGMetaEntity meta, BGId id, string name) : base(meta, id, name)
        {
        }

        private string customFormat;

        public string CustomFormat
        {
            get { return customFormat; }
            set { ChangeSetting(ref customFormat, value); }
        }

        public override string ConfigToString()
        {
            // An empty format is written as null, so after a save and a load "" comes back as
            // null.
            return string.IsNullOrEmpty(customFormat) ? null : customFormat;
        }

        public override void ConfigFromString(string config)
        {
            // The config text is taken as is, with no check that it is a valid format.
            customFormat = config;
        }
    }
}
