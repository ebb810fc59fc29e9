/*
 * Constant labels, tooltips and messages for the field, graph and template binder editors, plus
 * the undo name of a binder change. Each Tip_ constant is the tooltip paired with the label of the
 * same name without the prefix. The SourceValueNull texts are what each binder kind shows for a
 * null source value: "null" for field and graph binders, an empty text for template binders.
 */
namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>Texts of the batch data binder tables</summary>
    public static class BGLoc
    {
        public const string Undo_Binder_Generic = "Binder change";
        public const string MetaField_Value = "value";
        public const string Ed_Field_Entity = "Entity";
        public const string Tip_Ed_Field_Entity = "Table and entity to take the value from";
        public const string Ed_Field_Entity_Button_Null = "Entity is not set";
        public const string Ed_Field_MetaNull = "Table is not set";
        public const string Ed_Field_SelectMeta = "Select table";
        public const string Ed_Field_Field = "Field";
        public const string Tip_Ed_Field_Field = "Field to take the value from";
        public const string Ed_Field_Field_Null = "Field is not set";
        public const string Ed_Field_SelectField = "Select field";
        public const string Ed_Field_ShowConvertable = "Show convertible";
        public const string Tip_Ed_Field_ShowConvertable = "Show the fields whose values can be converted to the target type";
        public const string Ed_Field_Value = "Value";
        public const string Tip_Ed_Field_Value = "Value to bind";
        public const string Ed_Field_SourceValueNull = "null";
        public const string Ed_Graph_Graph = "Graph";
        public const string Tip_Ed_Graph_Graph = "Graph that calculates the value";
        public const string Ed_Graph_Open = "Open";
        public const string Ed_Graph_Type = "Type";
        public const string Tip_Ed_Graph_Type = "Type of the calculated value";
        public const string Ed_Graph_SourceValueNull = "null";
        /// <summary>
        /// Prefix placed before an error text.
        /// </summary>
        public const string Ed_Graph_BindFailed = "Error: ";
        public const string Ed_Template_Result = "Result";
        public const string Tip_Ed_Template_Template = "Template with the values to bind";
        public const string Ed_Template_Editing = "Template";
        public const string Ed_Template_SourceValueNull = "";
    }
}
