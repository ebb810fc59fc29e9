/*
 * Fixed English texts of the table tools: duplicate, move, reorder and the row/nested conversions.
 * Several messages are pieces around a table, field or relation name, and some are format strings.
 */
namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>Texts of the table tools (duplicate, move, reorder, convert)</summary>
    public static class Resource
    {
        public const string ButtonYes = "Yes";
        public const string Editor_duplicateMeta = "Duplicate";
        public const string Editor_duplicateMeta_popup = "Duplicate table";
        public const string Editor_duplicateMeta_popup_name = "Name";
        public const string Editor_duplicateMeta_popup_custom = "Custom data";
        public const string Editor_metaMenu_moveUp = "Move up";
        public const string Editor_metaMenu_moveDown = "Move down";
        /// <summary>
        /// Move errors for the first table going up and the last going down.
        /// </summary>
        public const string Editor_reorder_popup_table_metasMoveUp_problem = "The table is already the first one";
        public const string Editor_reorder_popup_table_metasMoveDown_problem = "The table is already the last one";
        public const string Editor_reorder_popup = "Reorder";
        public const string Editor_reorder_popup_order = "Order";
        public const string Editor_reorder_popup_order_turtip = "Drag the tables to change their order";
        public const string Editor_metaMenu_dataStructureExtraction = "Extract fields";
        public const string Editor_metaMenu_convertNested2Row = "Convert to row table";
        public const string Editor_metaMenu_convertNested2Row_tooltip = "Convert the nested table to a row table";
        public const string Editor_metaMenu_convertNested2Row_meta = "Table: ";
        public const string Editor_metaMenu_convertNested2Row_action = "Action";
        /// <summary>
        /// This text and the tooltip2 text read around the relation name, each with a space at the
        /// join.
        /// </summary>
        public const string Editor_metaMenu_convertNested2Row_action_tooltip = "What to do with the owner relation ";
        public const string Editor_metaMenu_convertNested2Row_action_tooltip2 = " after the conversion";
        public const string Editor_metaMenu_convertRow2Nested = "Convert to nested table";
        public const string Editor_metaMenu_convertRow2Nested_tooltip = "Convert the row table to a nested table";
        public const string Editor_metaMenu_convertRow2Nested_field = "Owner relation: ";
        public const string Editor_metaMenu_convertRow2Nested_field_empty = "not set";
        public const string Editor_metaMenu_convertRow2Nested_field_popup = "Relation";
        public const string Editor_metaMenu_convertRow2Nested_field_popup_tooltip = "Relation field that points to the owner table";
        public const string Editor_metaMenu_convertRow2Nested_name = "Nested field name";
        public const string Editor_metaMenu_convertRow2Nested_name_tooltip = "Name of the nested field added to the owner table";
        /// <summary>
        /// The rule shown when the table has no suitable relation field.
        /// </summary>
        public const string Editor_metaMenu_convertRow2Nested_problemFields = "Only a table with a required single relation field can be converted";
        public const string Editor_metaMenu_convertRow2Nested_noField = "Relation field is not set";
        public const string Editor_metaMenu_convertRow2Nested_name_empty = "Nested field name is not set";
        /// <summary>
        /// Starts with a space after the name and ends with a colon before the reason.
        /// </summary>
        public const string Editor_metaMenu_convertRow2Nested_name_wrong = " is not a valid name: ";
        /// <summary>
        /// Reads as "Table ", the table name, this next text, then the field name.
        /// </summary>
        public const string Editor_metaMenu_convertRow2Nested_name_exist = "Table ";
        public const string Editor_metaMenu_convertRow2Nested_name_exist2 = " already has a field named ";
        /// <summary>
        /// Format string: {0} takes the row and {1} the field.
        /// </summary>
        public const string Editor_metaMenu_convertRow2Nested_noReferer = "Row {0} has no value in the field {1}";
        /// <summary>
        /// {0} takes the depth limit in levels.
        /// </summary>
        public const string Editor_metaMenu_convertRow2Nested_ring = "The relations form a ring or are deeper than {0} levels";
    }
}
