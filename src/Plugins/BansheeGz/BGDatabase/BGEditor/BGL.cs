/*
 * Texts for the sprite editors, validation and the 2D bool array field, kept in three forms:
 * string constants, parameterless methods that return literals, and the nested eng class of
 * methods. Some entries are not captions but identifiers or search syntax that must stay exact.
 * Several entries reuse others: Template33 aliases Template27, one eng method calls another, and
 * four eng methods forward text from Bootstrap in the imported localization namespace.
 */
using BansheeGz.BGDatabase.Localization.Editor;

namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>Texts of the sprite editors, the validation and the 2D bool array field</summary>
    public static class BGL
    {
        /// <summary>
        /// An identifier rather than a caption, like Template42 and Template19, so it must stay
        /// exactly as written.
        /// </summary>
        public const string Template2 = "m_TextureImporterSettings";
        public const string Template42 = "UnityEditor.U2D.PSD.PSDImporter";
        /// <summary>
        /// The suffix Unity adds to the names of instantiated copies.
        /// </summary>
        public const string Template18 = "(Clone)";
        public const string Template43 = "";
        /// <summary>
        /// Unity asset search syntax: the t: prefix limits the results to assets of type Sprite.
        /// </summary>
        public const string Template19 = "t:Sprite";
        public const string Template6 = "Filter";
        public const string Template37 = "Choose type";
        /// <summary>
        /// {0} takes the object type.
        /// </summary>
        public const string Template21 = "Unsupported object type {0}: a sprite, a texture, a sprite atlas or a game object is expected";
        /// <summary>
        /// {0} takes the loader and {1} the path that it could not resolve.
        /// </summary>
        public const string Template22 = "The {0} loader can not resolve the path: {1}";
        public const string Template23 = "Can not find the importer of ";
        public const string Template24 = "The sprite is not an asset";
        public const string Template25 = "The texture is not imported as a sprite";
        public const string Template26 = "The PSB file is not imported as sprites";
        public const string Template27 = "Unsupported importer: ";
        /// <summary>
        /// A const alias, so both names always hold the same text; the text can only be changed
        /// through Template27.
        /// </summary>
        public const string Template33 = Template27;
        public const string Template28 = "No sprites in {0}";
        public const string Template29 = "Unsupported sprite mode: ";
        public const string Template30 = "The asset can not be loaded by the {0} loader";
        public const string Template31 = "The object is not an asset";
        public const string Template32 = "The field does not allow sprites from this location: ";
        public const string Template41 = "";
        public const string Template34 = "Show the first sprite only";
        public const string Template44 = "A sprite atlas is expected";
        public const string Template38 = "No sprites are found in the atlas.";
        public const string Template39 = "The sprites are taken from the atlas packables:";
        public const string Template4 = "- sprites";
        public const string Template40 = "- folders with sprites";
        public const string Template5 = "Textures added to the atlas directly are not supported";

        /// <summary>
        /// These texts are methods rather than constants, so callers invoke them; each returns the
        /// same literal on every call.
        /// </summary>
        public static string ValidationText() => "Validation";
        public static string ValidationTooltip() => "Validate the database";
        public static string TooManyEntitiesToValidate() => "There are too many rows to validate";
        public static string DatabaseNotLoaded() => "The database is not loaded";
        /// <summary>
        /// {0} takes the game object's name.
        /// </summary>
        public static string EntityGoWithoutEntity() => "GameObject {0} has an entity component without an entity";
        public static string DataBinderError() => "Data binder error: {0}";

        /// <summary>Texts of the 2D bool array field and the table reference field</summary>
        public static class eng
        {
            public static string K() => "";
            public static string Z10941044735321652830() => "Not set";
            /// <summary>
            /// Returns whatever Z10941044735321652830 returns, so both stay the same text.
            /// </summary>
            public static string Z2526750034114794543() => Z10941044735321652830();
            public static string Z6098960127974993688() => "None";
            public static string Z14339757016576516216() => "Filter";
            /// <summary>
            /// Four placeholders, e.g. 3, 4, 5, 7 gives "3 x 4 (on: 5, off: 7)".
            /// </summary>
            public static string Z15582585834879622587_1() => "{0} x {1} (on: {2}, off: {3})";
            public static string Z14182575441618944291() => "No rows have values";
            /// <summary>
            /// Two placeholders, e.g. 2 and 5 gives "2 of 5 rows have values. Swap the rows and the
            /// columns of these values?".
            /// </summary>
            public static string Z5844213629088776264_1() => "{0} of {1} rows have values. Swap the rows and the columns of these values?";
            public static string Z699555929203989139() => "Done";
            public static string Z16637635697959811177() => "Field settings";
            /// <summary>
            /// From here to re, each short caption is followed by its longer explanation: rB with
            /// rb, rC with rc, rD with rd, rE with re.
            /// </summary>
            public static string rB() => "Default rows";
            public static string rb() => "Number of rows of a new value";
            public static string rC() => "Default columns";
            public static string rc() => "Number of columns of a new value";
            public static string rD() => "Swap axis";
            public static string rd() => "Show the rows as columns";
            public static string rE() => "Transpose values";
            public static string re() => "Swap the rows and the columns of the existing values";
            public static string Z399940457660873507() => "Bool 2D";
            public static string Z2730357495374083141() => "The field or the entity was changed, please open the window again";
            public static string Z17856429210606748124() => "Entity:";
            /// <summary>
            /// This and the next three return Bootstrap fields, so their text is set in Bootstrap,
            /// not in this class.
            /// </summary>
            public static string Z1173825763253586648() => Bootstrap.UsePopupPrefix;
            public static string Z4462135968244578486() => Bootstrap.UsePopupWin;
            public static string Z11780126094845369596() => Bootstrap.UsePopupReal;
            public static string Z16518262461598671351() => Bootstrap.UsePopupTip;
            public static string Z12064940471225715124() => "The value is empty: set the number of rows and columns";
            public static string Z15537010303568997704() => "Columns";
            public static string Z4258679142254594382() => "Rows";
            public static string Z7501351138848055023() => "-";
            public static string Z13038525567088572766() => "+";
        }
    }
}
