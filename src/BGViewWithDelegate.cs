/*
 * Carries the display mode for an entity view, an optional parent view and an optional widget. It
 * forwards to that widget which field changed last and which entity and field were last asked to
 * edit. Without a widget, both setters do nothing.
 */
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
    public class BGEntityViewContext
    {
        private readonly ModeEnum mode;

        public ViewSource Widget;
        public readonly BGViewWithDelegate parentView;

        public ModeEnum Mode => mode;

        public BGEntityViewContext(ModeEnum mode, BGHistoryManager historyManager)
        {
            this.mode = mode;
        }

        public BGEntityViewContext(ModeEnum mode, BGHistoryManager historyManager = null, BGViewWithDelegate parentView = null)
        {
            this.mode = mode;
            this.parentView = parentView;
        }

        public void SetLastUpdatedFieldId(BGId fieldId)
        {
            if (Widget != null) Widget.LastChangedFieldId = fieldId;
        }

        public void SetLastEditRequestEntityId(BGId entityId, BGId fieldId)
        {
            // The entity and field ids are stored as a pair for the same request.
            if (Widget == null) return;
            Widget.LastEditRequestEntityId = entityId;
            Widget.LastEditRequestFieldId = fieldId;
        }


        public enum ModeEnum
        {
            Table
            ,
            Editor
        }

        public interface ViewSource
        {
            BGId LastChangedFieldId { set; }

            BGId LastEditRequestEntityId { get; set; }
            BGId LastEditRequestFieldId { get; set; }
            void AssignToContext();
        }
    }
}
