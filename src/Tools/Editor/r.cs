/*
 * Nests the texts of the sprite chooser under r.S._Editor: the prompt, back and sort labels, the
 * sort option's description, the filter label, the messages for no sprites and no filter match,
 * and a format text for a saved path whose asset can not be loaded.
 */
namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>Texts of the sprite editors and the sprite chooser</summary>
    public static class r
    {
        public static class S
        {
            public const string Empty = "";
            public const string FilterforAlphabethicalsorting = "";

            public static class _Editor
            {
                public const string Choose_sprite = "Choose sprite: ";
                public const string Back = "Back";
                public const string Sortbyname = "Sort by name";
                public const string EnablessortingforallspritesinproemditorordatabaseeditorSortingisnotappliedintimeandloadingsomelargeatlastypacakgesmightbeslow =
                    "Sort the sprites by name. Loading large atlases may become slow";
                public const string Filter__ = "Filter:";
                public const string MatchigSprites_not_found = "No sprites are found";
                public const string MatchigSprites_not_found_ = "No sprites match the filter ";
                /// <summary>
                /// {0} takes the asset type's name and {1} the loader's name.
                /// </summary>
                public const string Sprite_doesn_t_matches_asset = "The path is saved, but a {0} can not be loaded by the {1} loader";
            }
        }
    }
}
