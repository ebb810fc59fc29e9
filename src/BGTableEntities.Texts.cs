/*
 * Holds the tooltips, captions and error texts of the rows table toolbar and its add, delete,
 * update, copy and sort menus.
 */
namespace BansheeGz.BGDatabase.Editor
{
    public abstract partial class BGTableEntities
    {
        public const string TooltipTools = "Tools";
        public const string TooltipAddBatch = "Add, delete, update, copy or sort rows";
        /// <summary>
        /// Shown when adding in batch is off for a table that manages its own rows.
        /// </summary>
        public const string TooltipAddDisabledBatchSqlTable = "This table manages its own rows";
        public const string TooltipNotValidOnly = "Show invalid rows only";
        public const string TooltipValidationDisabled = "Validation is off";
        public const string TooltipFilter = "Filter";
        public const string CaptionMenuAdd = "Add rows";
        public const string CaptionMenuAddCount = "Count";
        public const string CaptionMenuAddPosition = "Position";
        /// <summary>
        /// These two wrap a number after the Position caption: with 7 put between them the label
        /// reads Position (0-7).
        /// </summary>
        public const string CaptionMenuAddPositionFromTo = " (0-";
        public const string CaptionMenuAddPositionRules = ")";
        public const string CaptionMenuAddAutomatically = "Generate names";
        public const string CaptionButtonAdd = "Add";
        public const string CaptionMenuClear = "Delete rows";
        public const string CaptionMenuClearFrom = "From";
        public const string CaptionMenuClearTo = "To";
        public const string CaptionButtonDelete = "Delete";
        public const string CaptionMenuUpdate = "Update";
        public const string CaptionMenuCopy = "Copy";
        public const string CaptionMenuSort = "Sort";
        /// <summary>
        /// {0} takes the entered value and {1}, where present, the number of rows.
        /// </summary>
        public const string ErrorMenuAddCountNotValid = "Count must be positive: {0}";
        public const string ErrorMenuAddPositionNotValid = "Position is out of range: {0}";
        /// <summary>
        /// Together these texts state the delete range: From and To each at least 0 and below the
        /// row count, From not above To.
        /// </summary>
        public const string ErrorMenuClearFrom = "From must not be negative: {0}";
        public const string ErrorMenuClearFromNotValid = "From {0} must be less than the number of rows {1}";
        public const string ErrorMenuClearTo = "To must not be negative: {0}";
        public const string ErrorMenuClearToNotValid = "To {0} must be less than the number of rows {1}";
        public const string ErrorMenuClearFromTo = "From must not be greater than To";
        public const string CaptionMessageMetaNotSet = "Table is not set";
        public const string CaptionApply = "Apply";
        public const string CaptionSelect = "Select field";
        public const string ErrorNotSet = "Not set";
    }
}
