/*
 * Turns mouse events over a rect into click callbacks for one entity field. A right-button press
 * fires at once. Any other press is recorded in static fields shared by all callers, and a release
 * over the same entity and field within three seconds of that press fires.
 */
using UnityEngine;
using UnityEditor;
using System;

namespace BansheeGz.BGDatabase.Editor
{
	public static class BGAssetMouseClickDetector
	{
		private const double Timeout = 3;
		/// <summary>
		/// Start time of the last recorded press in editor seconds; -1 before any press.
		/// </summary>
		private static double _timer = -1;
		private static BGId _entityId;
		private static BGId _fieldId;

        public static void Process(Rect rect, BGEntity entity, BGField field, Action onMouseClick)
        {
            var e = Event.current;
            
            var mouseDown = e.type == EventType.MouseDown;
			var mouseUp = e.type == EventType.MouseUp;

			if (!mouseDown && !mouseUp) return;
            if (!rect.Contains(e.mousePosition)) return;
            //detect right click
            if (mouseDown)
            {
                if (e.button == 1) //right click
                {
                    onMouseClick();
                    return;
                }
                else
                {
                    _entityId = entity.Id;
                    _fieldId = field.Id;
                    _timer = EditorApplication.timeSinceStartup;
                }
            }
            else if (mouseUp)
            {
                if (EditorApplication.timeSinceStartup - _timer > Timeout) return;
                if (_entityId != entity.Id || _fieldId != field.Id) return;

                onMouseClick();
            }
        }
    }
}
