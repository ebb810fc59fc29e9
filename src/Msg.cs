/*
 * Several entries are composite format strings whose {0} and {1} slots are filled in argument
 * order, so the arguments passed must match the slot count.
 */
namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>Texts of the data binding pane, partition saving and the calc graph</summary>
    public static class Msg
    {
        public const string BytesExt = "bytes";
        public const string DataBindingSO = "ScriptableObjects with an entity id can receive values from the database";
        public const string LiteDataBindingSO = "ScriptableObject classes: ";
        public const string Type = "Type ";
        public const string IdNotSet = "{0}: entity id is not set";
        /// <summary>
        /// Needs two arguments: with ("Hero", 5) it reads "Hero: entity with id 5 is not found".
        /// </summary>
        public const string EntityNotFound = "{0}: entity with id {1} is not found";
        public const string SoBinered = "{0}: {1} asset(s) processed";
        public const string SoFinish = "Finished";
        public const string SoException = "Error: {0}";
        public const string Calculated_Error_MAX_COUNT = "A graph can not have more than {0} units";
    }
}
