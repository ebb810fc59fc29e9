/*
 * Edits the entity name as a single-line string. The base editor is wrapped in table focus
 * control, which is active only when the table's focus owner points at this entity's row.
 */
using BansheeGz.BGDatabase;

namespace BansheeGz.BGDatabase.Editor
{
    public class BGFieldManagerEntityName : BGFieldManagerString
    {
		public BGFieldManagerEntityName() => DoNotSupportMultiline = true;

		public override void Edit(BGEntityViewContext context, BGField field, BGEntity entity, BGFieldViewContext fieldContext)
		{
			var hasFocus = context?.Widget is BGTableFocusController.FocusOwner focusOwner && focusOwner.FocusController.RowId == entity.Id;
			BGTableFocusController.FocusControlStart(hasFocus);
			base.Edit(context, field, entity, fieldContext);
			BGTableFocusController.FocusControlEnd(hasFocus);
		}
    }
}
