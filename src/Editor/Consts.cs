/*
 * Texts of the main database window, covering the toolbar buttons, the status line, the reload and
 * save prompts, the load and save error messages, and two color strings. They are const, so their
 * values are compiled into each caller.
 */
namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>Texts of the main database window</summary>
    public static class Consts
    {
        public const string _ = "";
        public const string Title = "BGDatabase";
        public const string BGReposUpperName = "BGDatabase";
        public const string Url_doc = "https://www.bansheegz.com/BGDatabase/";
        /// <summary>
        /// Hex color strings. The names tie one to the dark skin and one to the light skin.
        /// </summary>
        public const string Tint_Dark = "#C8C8C8";
        public const string Tint_Light = "#323232";
        public const string lbl_DbExplorer = "Database explorer";
        public const string btn_Reload_lbl = "Reload";
        public const string Msg_Reload_repo_from_file = "Reload the database from the file? Unsaved changes will be lost";
        public const string btn_Search_tt = "Search";
        public const string btn_Help_tt = "Help";
        public const string btn_Menu_lbl = "Menu";
        public const string btn_Menu_tt = "Custom menu items";
        public const string btn_SaveAll_lbl = "Save all";
        public const string btn_SaveSettings_lbl = "Save settings";
        public const string btn_SaveRepo_lbl = "Save repo";
        /// <summary>
        /// Both status texts end with a space, so they can be joined into one status line.
        /// </summary>
        public const string Status_Unsaved_repo = "Database is changed. ";
        public const string Status_Unsaved_settings = "Settings are changed. ";
        public const string Status_DeltaMode = "Delta mode";
        public const string Tt_Details = "The database is loaded with changes applied (delta), see the details in the warnings";
        public const string btn_DeltaMode_lbl = "Warnings";
        public const string lbl_Fallback_repo_file = "The database is loaded from the fallback file";
        public const string lbl_LiveUpdate_on = "Live update plugin is on";
        public const string lbl_WrongEnum_taken = "Wrong enum value is taken: ";
        /// <summary>
        /// {0} takes the database error message; the next constant is the same for the settings.
        /// </summary>
        public const string _1946618874 = "Database error: {0}";
        public const string _70029628 = "Settings error: {0}";
        public const string Error_CodeGen_Settings_Class_NotFound = "Database asset is not found";
        public const string Msg_Unsaved_changes_do_you_want_to_save = "There are unsaved changes. Do you want to save them?";
        public const string Failed_to_access_repo_Check_code_generation_tab = "Failed to access the database, check the code generation settings: {0}";
        public const string Failed_to_access_settings = "Failed to access the settings: {0}";
        /// <summary>
        /// Messages for a save that cannot happen: no save path, or play mode while the partition
        /// or minify addon blocks saving.
        /// </summary>
        public const string Failed_to_save_repo_no_saving_path_found_at_this_moment = "Failed to save the database: no saving path is found at this moment";
        public const string Save_is_not_possible_due_to_partition_addon_enabled = "Saving in play mode is not possible while the partition addon is enabled";
        public const string Save_is_not_possible_due_to_minify_emulation_enabled = "Saving in play mode is not possible while the minify addon emulates a build";
        /// <summary>
        /// Asks for confirmation before saving in play mode.
        /// </summary>
        public const string Notice_You_are_in_play_mode_this_file_will_not_have_runtime_class_modifications_Continue = "You are in play mode. The file will not have the changes made to the runtime classes. Continue?";
        /// <summary>
        /// The file path goes between these two pieces: part1 + path + part2.
        /// </summary>
        public const string Confirm_part1_Saving_repo_to_custom_file = "The database will be saved to the custom file ";
        public const string Confirm_saving_repo_part2 = ". Continue?";
    }
}
