/*
 * Calculated field that gives DateTime values. It adds a CustomFormat setting, kept in the field's
 * JSON config next to the graph.
 */
using System;

namespace BansheeGz.BGDatabase
{
    /// <summary>Calculated dates and times; CustomFormat (a .NET date format) is how the editor shows them</summary>
    [FieldDescriptor(Name = "calcDateTime", Folder = "Calculated", ManagerType = "BansheeGz.BGDatabase.Editor.BGFieldManagerCalcDateTime")]
    public class BGFieldCalcDateTime : BGFieldCalcA<DateTime>
    {
        private string customFormat;

        public BGFieldCalcDateTime(BGMetaEntity meta, string name) : base(meta, name)
        {
        }

        public BGFieldCalcDateTime(BGMetaEntity meta, BGId id, string name) : base(meta, id, name)
        {
        }

        public string CustomFormat
        {
            get { return customFormat; }
            set { ChangeSetting(ref customFormat, value); }
        }

        protected override CalcSettings WriteSettings(CalcSettings settings)
        {
            // The format is saved into the shared settings object before serialisation.
            settings.CustomFormat = customFormat;
            return settings;
        }

        protected override void ReadSettings(CalcSettings settings)
        {
            // Loading assigns the field directly instead of through CustomFormat, so ChangeSetting
            // is not called while config is read.
            customFormat = settings.CustomFormat;
        }
    }
}
