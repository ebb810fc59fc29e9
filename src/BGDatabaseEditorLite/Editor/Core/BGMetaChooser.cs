namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>Popup list to choose the table of a row binder</summary>
    class BGMetaChooser : BGMetaPickerA<BGMetaEntity>
    {
        private const string Tables = "Tables";

        public BGMetaChooser(BGMetaEntity selected) : base(Tables, selected, () => BGRepo.I.FindMetas())
        {
        }

        /// <summary>Reads the tables again</summary>
        public void Reinit()
        {
            ReadAgain();
        }
    }
}
