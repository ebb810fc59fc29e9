/*
 * Texts for the enum list, color list and bool field managers, exposed as read-only properties
 * that return literals. Get always returns one shared instance, although the implicit public
 * constructor still lets other code create more. Some properties are fragments, separators or
 * format templates meant to be combined with values.
 */
namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>Texts of the enum list, color list and bool field managers</summary>
    public class BGMetaConst
    {
        /// <summary>
        /// Created once when the type is initialized; every call to Get returns this same object.
        /// </summary>
        private static readonly BGMetaConst instance = new BGMetaConst();

        public static BGMetaConst Get() => instance;

        public string Editor_field_empty => "";
        public string Editor_EntityList_editSettings => "Field settings";
        public string Editor_field_color_editSettings_eyedropper => "Hide eyedropper";
        public string Editor_field_color_editSettings_alpha => "Hide alpha";
        public string Editor_field_color_editSettings_hdr => "HDR";
        public string Editor_EnumListA_Settings => "Values";
        public string Editor_EnumListA_Settings_clear => "Clear";
        /// <summary>
        /// Together with list2 and list3 this surrounds a name, e.g. "Values of " + "Weapon" + "."
        /// gives "Values of Weapon.".
        /// </summary>
        public string Editor_EnumListA_Settings_list1 => "Values of ";
        public string Editor_EnumListA_Settings_list2 => ".";
        public string Editor_EnumListA_Settings_list3 => "";
        public string Editor_EnumListA_editor_noValue => "No values";
        public string Editor_EnumListA_editor_values => "";
        /// <summary>
        /// Joining "A" and "B" with this gives "A, B".
        /// </summary>
        public string Editor_EnumListA_editor_values_separator => ", ";
        /// <summary>
        /// {0} takes a count or tag, e.g. 3 gives "[3] " with a trailing space before the following
        /// text.
        /// </summary>
        public string Editor_EnumListA_editor_status => "[{0}] ";
        public string Editor_EnumListA_Mode => "Mode";
        /// <summary>
        /// Four tooltip lines, read in order from here to tooltip4.
        /// </summary>
        public string Editor_EnumListA_Mode_tooltip1 => "How the values are defined:";
        public string Editor_EnumListA_Mode_tooltip2 => "- static enum: the values of a C# enum";
        public string Editor_EnumListA_Mode_tooltip3 => "- database rows: the rows of a table";
        public string Editor_EnumListA_Mode_tooltip4 => "The mode can not be changed later";
        public string Editor_EnumList_editType => "Enum type";
        public string Editor_FieldEnum_editType => "Type";
        public string Editor_FieldEnum_editType_change => "Change";
        public string Editor_FieldEnum_EnumType_errorEmpty => "Type is not set";
        /// <summary>
        /// {0} takes the name of the unchanged type.
        /// </summary>
        public string Editor_FieldEnum_EnumType_errorNoChanges => "Type is the same: {0}";
    }
}
