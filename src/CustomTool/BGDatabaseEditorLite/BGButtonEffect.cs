/*
 * Shows a temporary "Saved successfully" banner over a button's rect, which fades in, stays, then
 * fades out. The banner's timing starts when the effect is constructed. The owner calls Process on
 * every GUI event, passing its own field by ref so the effect can clear itself when finished. Each
 * drawn frame requests another window repaint to keep the animation running. The fading is done by
 * rewriting the alpha of a static 1x1 texture and a static label style, so every instance shares
 * them.
 */
using UnityEditor;
using UnityEngine;
using System;

namespace BansheeGz.BGDatabase.Editor
{
	public class BGButtonEffect : IDisposable
	{
		private static readonly GUIStyle Style = new GUIStyle(BGStyle.Editor_label)
		{alignment = TextAnchor.MiddleCenter, fontStyle = FontStyle.Bold, normal = {textColor = Color.white}};

		private enum State : byte
		{
			AppearAnimation,
			AppearWaiting,
			DisappearAnimation,
			Stopped
		}

		/// <summary>
		/// Lazily created 1x1 teal texture shared by all instances, and recoloured by Alpha.
		/// </summary>
		private static Texture2D _texture;

		private const float Appear_duration = 0.3f;
		private const float Disappear_duration = 1.0f;
		private const float Stop_duration = 0.3f;
		/// <summary>
		/// The banner is fully visible until 1.3s after start. The fade-out then lasts until 1.6s.
		/// </summary>
		private const float Show_end = Appear_duration + Disappear_duration;

		private readonly EditorWindow _window;
		private readonly float _startTime;
		private readonly int _id;

		private State _state;

		private static Texture2D Texture => BGEditorUtility.Texture1X1(ref _texture, () => new Color(0, 0.5f, 0.57f));

		public BGButtonEffect(EditorWindow window, int id)
		{
			_window = window;
			_id = id;

			_startTime = Time.realtimeSinceStartup;
			window.Repaint();
		}

		/// <summary>
		/// Runs only during repaint and only for the control whose id matches. For example, at time
		/// 0.15 the banner is in AppearAnimation and its alpha is 0.15/0.3 = 0.5. At time 1.45 it
		/// is in DisappearAnimation and its alpha is 1 - (1.45-1.3)/0.3 = 0.5.
		/// </summary>
		public void Process(ref BGButtonEffect effect, int id, Rect position)
		{
			if (!BGEditorUtility.EventIsRepaint) return;

			if (_id != id) return;

			var time = Time.realtimeSinceStartup - _startTime;

			switch (_state)
			{
				case State.AppearAnimation:
					if (time > Appear_duration)
					{
						_state = State.AppearWaiting;
						Alpha(1);
					}
					else
					{
						Alpha(time / Appear_duration);
					}

					break;
				// Alpha is not updated in this state and keeps the value 1 set on leaving
				// AppearAnimation.
				case State.AppearWaiting:
					if (time > Show_end)
					{
						_state = State.DisappearAnimation;
					}

					break;
				case State.DisappearAnimation:
					if (time > Stop_duration + Show_end)
					{
						// Setting the caller's reference to null ends the effect, and it is not
						// processed again.
						effect = null;
					}
					else
					{
						Alpha(1 - (time - Show_end) / Appear_duration);
					}

					break;
				case State.Stopped:
					return;
				default:
					throw new ArgumentOutOfRangeException();
			}

			DrawEffect(position);
		}

		/// <summary>
		/// Stopping makes later Process calls return without drawing.
		/// </summary>
		public void Dispose()
		{
			_state = State.Stopped;
		}

		private void DrawEffect(Rect position)
		{
			var rect = BGEditorUtility.AddPadding(position, 1);
			GUI.DrawTextureWithTexCoords(rect, Texture, new Rect(0, 0, 1, 1));
			GUI.Label(rect, "Saved successfully", Style);
			_window.Repaint();
		}

		private static void Alpha(float alpha)
		{
			var color = Texture.GetPixel(0, 0);
			Texture.SetPixel(0, 0, new Color(color.r, color.g, color.b, alpha));
			Texture.Apply(false);
			Style.normal.textColor = new Color(1, 1, 1, alpha);
		}
	}
}
