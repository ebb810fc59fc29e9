using System;
using UnityEditor;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
	/// <summary>Uses drag-n-drop functionality as a replacement for objectFields for BGEntities.<br />If object field had been used, then user could have failed to drop entity due to not hitting right arrow, so user experience is not good :(</summary>
	public static class BGEntityDragNDrop
	{
		/// <summary>
		/// Key under which the dragged entity is stored in DragAndDrop generic data; it must match
		/// between StartDrag and DragArea.
		/// </summary>
		const string Type = "entity";

		/// <summary>
		/// Set only by StartDrag, so DragArea ignores drags that did not start from one of these
		/// buttons. It is cleared on a drop or on DragExited.
		/// </summary>
		static bool drag;


		///<summary>Actually <b><i>starts</i></b> drag operation.<br/><b>Example: </b><inheritdoc cref="Button(BGButtonContext)"/></summary>
		/// <param name="entity"></param>
		public static void StartDrag(BGEntity entity)
		{
			if (entity == null) return;

			drag = true;
			DragAndDrop.PrepareStartDrag();
			DragAndDrop.visualMode = DragAndDropVisualMode.Link;
			DragAndDrop.SetGenericData(Type, entity);
			DragAndDrop.StartDrag("Copy Id or Move");
			// Consumes the mouse event so no other control handles the click that began the drag.
			Event.current.Use();
		}

		///<summary>Where can your entity be dropped to <br/><b>Example: </b><inheritdoc cref="Button(BGButtonContext)"/></summary>
		/// <param name="rect">area for accepting dragging</param>
		/// <param name="dragPerformed">callback to be called if user actually did drop entity inside dedicated area. Drop will be approved</param>
		public static void DragArea(Rect rect, Action<BGEntity> dragPerformed)
		{
			if (!drag) return;
			var evt = Event.current;
			switch (evt.type)
			{
				case EventType.DragUpdated:
				case EventType.DragPerform:

					if (!rect.Contains(evt.mousePosition)) return;
					//signal that we could maybe accept dragging

					var entity = DragAndDrop.GetGenericData(Type) as BGEntity;
					if (entity == null) return;

					DragAndDrop.visualMode = DragAndDropVisualMode.Link;
					// DragUpdated only sets the Link cursor to show the drop would be accepted.
					// Only DragPerform commits the drop.
					if (evt.type != EventType.DragPerform) return;

					//ok
					drag = false;
					DragAndDrop.AcceptDrag();
					// The callback must be non-null; there is no check here.
					dragPerformed(entity);
					break;
				case EventType.DragExited:
					//if ended without any drop (out of window?), clear flag
					drag = false;
					break;
			}
		}

		///<summary>creates button which supports dragging entity from it <br/><b>Example: </b><inheritdoc cref="Button(BGButtonContext)"/></summary>
		/// <param name="context">see BGButtonContext</param>
		public static bool Button(BGButtonContext context)
		{
			var content = new GUIContent(context.label, context.label + Environment.NewLine + "Click & Drag to drop on Table header or Relation Field to setup Relation");
			// An explicit style always wins; otherwise the style reflects whether the field
			// already holds a value.
			var style = context.style ?? (context.hasValue ? BGStyle.Button : BGStyle.ButtonNoValue);
			var clicked = context.rect == null ? GUILayout.Button(content, style, context.options) : GUI.Button(context.rect.Value, content, style);

			// In GUILayout mode the drop area is the rect of the button just drawn.
			var lastRect = context.rect ?? GUILayoutUtility.GetLastRect();

			DragArea(lastRect, context.onDrag);
			return clicked;
		}

		///<summary>BGEntity Drag-n-drop settings <br/><b>Example: </b><inheritdoc cref="Button(BGButtonContext)"/></summary>
		public class BGButtonContext
		{
			/// <summary>button label</summary>
			public string label;
			/// <summary>pass true if your relation field has some entity setup</summary>
			public bool hasValue;
			/// <summary>Layout options. Ignore this field if you pass 'rect'. If none are passed, button will have some default width and height</summary>
			public GUILayoutOption[] options;
			/// <summary>if you are planning to use GUI api (not GUILayout api), copy rect value here</summary>
			public Rect? rect;
			/// <summary>you can pass a custom style, if you don't like BGStyle.Button or BGStyle.ButtonNoValue</summary>
			public GUIStyle style;
			/// <summary>an action to be called after entity had been dragged to specified drag area</summary>
			public Action<BGEntity> onDrag;

			/// <param name="label">button label</param>
			/// <param name="hasValue">true if your relation field has some entity setup</param>
			/// <param name="onDrag">an action to be called after entity had been dragged to specified drag area</param>
			public BGButtonContext(string label, bool hasValue, Action<BGEntity> onDrag)
			{
				this.label = label;
				this.hasValue = hasValue;
				this.onDrag = onDrag;
			}
		}
	}
}
