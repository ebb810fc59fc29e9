/*
 * Base for field editors that draw one button in a table cell and edit the value in a separate
 * popup window. Edit stores the context and draws the button. On a click it clears keyboard focus,
 * records the edit request, raises OnOpen and opens the popup, whose GUI callback calls the
 * subclass's PopupGui on each pass. The popup's position is saved under WindowKey when it closes
 * and restored when it is shown. Button text comes first from an assigned text provider, then from
 * GetButtonText, and a texture is used when both give null.
 */
using System;
using BansheeGz.BGDatabase;
using UnityEditor;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
	public abstract class BGFieldManagerWithButtonA : BGFieldManagerA, BGFieldManagerA.PopupEditorI, BGFieldManagerWithButtonI
	{
		private BGButtonTextProviderI buttonTextProvider;
		protected BGEntityViewContext entityContext;
		protected EditorWindow popup;

		protected abstract Vector2 PopupSize
		{
			get;
		}

		protected abstract void PopupGui(BGEntity entity, BGField field);

		public BGButtonTextProviderI ButtonTextProvider
		{
			private get
			{
				return this.buttonTextProvider;
			}
			set
			{
				this.buttonTextProvider = value;
			}
		}

		protected virtual string WindowKey
		{
			get
			{
				return "BGFieldPopup";
			}
		}

		public override bool CanReceiveKeyboardFocus
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Raised with this manager as the sender just before each popup is opened.
		/// </summary>
		public event Action<object, BGField, BGEntity> OnOpen;

		public virtual void Open(BGField field, BGEntity entity)
		{
			bool flag = this.OnOpen != null;
			if (flag)
			{
				this.OnOpen(this, field, entity);
			}
		}

		public override void Edit(BGEntityViewContext context, BGField field, BGEntity entity, BGFieldViewContext fieldContext)
		{
			this.entityContext = context;
			bool flag = !this.Button(field, entity, fieldContext);
			if (!flag)
			{
				BGEditorUtility.ResetKeyboardControl();
				context.SetLastEditRequestEntityId(entity.Id, field.Id);
				this.Open(field, entity);
				this.Popup(field, entity);
			}
		}

		protected virtual void Popup(BGField field, BGEntity entity)
		{
			Vector2 popupSize = this.PopupSize;
			string windowKey = this.WindowKey;
			// The close callback saves the position under the same key that ShowWindowWithPosition
			// reads, so a reopened popup appears where it was left.
			this.popup = BGPopup.GetPopup("BG Field",
				delegate (BGPopup _)
				{
					this.PopupGui(entity, field);
				}, null, delegate (EditorWindow _)
				{
					BGEditorUtility.SaveWindowPosition(_, windowKey);
					this.OnClose(_);
				});

			BGEditorUtility.ShowWindowWithPosition(this.popup, windowKey, popupSize.x, popupSize.y);
		}

		protected virtual void OnClose(EditorWindow popup)
		{
			// Drops the reference to the closed window; an override that skips the base call keeps
			// that reference.
			this.popup = null;
		}

		protected virtual bool Button(BGField field, BGEntity entity, BGFieldViewContext fieldContext)
		{
			string text;
			// A successful provider call wins even when its text is null; in that case
			// GetButtonText is skipped and the texture branch below is used.
			bool textFromTextProvider = BGFieldManagerWithButtonA.GetTextFromTextProvider(this.ButtonTextProvider, field, entity, out text);
			if (!textFromTextProvider)
			{
				text = this.GetButtonText(field, entity, fieldContext);
			}
			GUIStyle myButtonStyle = this.GetMyButtonStyle(fieldContext.Last, this.HasValue(field, entity));
			bool flag = text != null;
			bool result;
			if (flag)
			{
				bool flag2 = !GUILayout.Button(text, myButtonStyle, fieldContext.Options);
				if (flag2)
				{
					result = false;
					return result;
				}
			}
			else
			{
				// Reached when there is no text; the default GetButtonTexture returns null.
				bool flag3 = !GUILayout.Button(this.GetButtonTexture(field, entity, fieldContext), myButtonStyle, fieldContext.Options);
				if (flag3)
				{
					result = false;
					return result;
				}
			}
			result = true;
			return result;
		}

		protected virtual bool HasValue(BGField field, BGEntity entity)
		{
			return true;
		}

		protected virtual string GetButtonText(BGField field, BGEntity entity, BGFieldViewContext fieldContext)
		{
			return null;
		}

		protected virtual Texture2D GetButtonTexture(BGField field, BGEntity entity, BGFieldViewContext fieldContext)
		{
			return null;
		}

		protected virtual GUIStyle GetMyButtonStyle(bool last, bool hasValue)
		{
			return BGFieldManagerWithButtonA.GetButtonStyle(last, hasValue);
		}

		/// <summary>
		/// Four styles: hasValue picks the value or no-value style, and a cell that is not last
		/// gets the LB variant. For example, hasValue true and last false gives CellButtonLB.
		/// </summary>
		public static GUIStyle GetButtonStyle(bool last, bool hasValue)
		{
			bool flag = hasValue;
			GUIStyle result;
			if (flag)
			{
				bool flag2 = !last;
				if (flag2)
				{
					result = BGStyle.CellButtonLB;
				}
				else
				{
					result = BGStyle.CellButton;
				}
			}
			else
			{
				bool flag3 = !last;
				if (flag3)
				{
					result = BGStyle.CellButtonNoValueLB;
				}
				else
				{
					result = BGStyle.CellButtonNoValue;
				}
			}
			return result;
		}

		public static bool GetTextFromTextProvider(BGButtonTextProviderI textProvider, BGField field, BGEntity entity, out string text)
		{
			text = null;
			bool flag = textProvider == null;
			bool result;
			if (flag)
			{
				result = false;
			}
			else
			{
				bool result2;
				try
				{
					// The request is disposed when the block exits, including when the provider
					// throws.
					using (BGButtonTextRequest butRequest = BGButtonTextRequest.Get(entity, field))
					{
						BGButtonTextResponse buttonText = textProvider.GetButtonText(butRequest);
						text = buttonText.Text;
					}
				}
				catch (Exception exception)
				{
					// A throwing provider is logged and reported as giving no text, so Button
					// falls back to GetButtonText.
					Debug.LogException(exception);
					result2 = false;
					result = result2;
					return result;
				}
				result2 = true;
				result = result2;
			}
			return result;
		}
	}
}
