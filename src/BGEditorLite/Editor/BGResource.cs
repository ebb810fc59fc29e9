/*
 * Fixed English texts of the batch copy window and the tables list header. The button and
 * confirmation texts are fragments built around row counts.
 */
namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>Texts of the batch copy window and the tables list header</summary>
    public static class BGResource
    {
        public static string Tables() => "Tables";
        public static string Settings() => "";
        public static string Settings_button() => "Settings";
        public static string Views() => "Views";
        public static string View_default() => "Default";
        public static string Table() => "Table";
        /// <summary>
        /// Same text as Filter_field_button.
        /// </summary>
        public static string Select() => "Select field";
        public static string Filter_field_button() => "Select field";
        public static string Batch_copy() => "Batch copy";
        public static string Batch_copy_helpbox() => "Copy the values of one field to another field of the same table";
        public static string Batch_update_no_table() => "Select a table in the database window";
        public static string Batch_copy_meta_not_selected() => "The table is not found";
        public static string Batch_copy_from() => "From field";
        public static string Batch_copy_to() => "To field";
        public static string Batch_copy_from_field_not_selected() => "Select both fields with compatible types";
        /// <summary>
        /// The copy button texts end with an open parenthesis that Batch_copy_entities_suffix
        /// closes, with the count between them.
        /// </summary>
        public static string Batch_copy_button() => "Copy all (";
        public static string Batch_copy_visible_button() => "Copy visible (";
        public static string Batch_copy_selected_button() => "Copy selected (";
        public static string Batch_copy_entities_suffix() => ")";
        /// <summary>
        /// Both confirmation texts end with a space for the count; Batch_copy_confirm_end finishes
        /// the question.
        /// </summary>
        public static string Batch_copy_confirm() => "Are you sure you want to copy the values of all ";
        public static string Batch_copy_visible_confirm() => "Are you sure you want to copy the values of ";
        public static string Batch_copy_confirm_end() => " row(s)?";
        public static string Batch_copy_done() => "Copied";
    }
}
