/*
 * Holds the labels of the sprite chooser and the filter presets. Each one is an expression-bodied
 * property that builds no state and returns a fixed English string.
 */
namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>Texts of the sprite chooser and the filter presets</summary>
    public class BGTexts
    {
        /// <summary>
        /// This class has no fields, so one shared instance serves every caller and never needs to
        /// be rebuilt.
        /// </summary>
        public static readonly BGTexts Instance = new BGTexts();

        public string SpriteAtlasChoser => "Sprite atlas: ";
        public string TextureChoser => "Texture: ";
        public string ObjectChoser => "Object: ";
        public string PopuBig => "";
        public string SpriteChose => "Choose sprite ";
        public string SelectSprite => "Select sprite";
        public string SortByName => "Sort by name";
        public string PreviewSize => "Size";
        public string PreviewStretch => "Stretch";
        public string FilterByName => "Filter";
        public string FiltredSpritesPrompt => "Shown sprites / all sprites";
        /// <summary>
        /// This text ends with a space, so text added after it stays apart from "containing".
        /// </summary>
        public string NoSpritesWiTemplate => "No sprites with names containing ";
        /// <summary>
        /// This text starts with a space, so it can follow a name directly. For example, the
        /// previous text + "hero" + this one reads "No sprites with names containing hero are
        /// found".
        /// </summary>
        public string NoSpritesAtlasHelpMessage => " are found";
        public string NewPresetCommon => "New preset";
        public string NoPresetNameCommon => "No name";
        public string AddPresetCommon => "Preset name";
        public string AddCommon => "Add";
        public string UpdateCommon => "Update";
        public string DeleteCommon => "Delete";
        public string FieldPresetChooserControlCommon => "BGFilterPresetRow";
        public string CellCommon => "Column";
    }
}
