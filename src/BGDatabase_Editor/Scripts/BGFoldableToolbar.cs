/*
 * Animates a horizontal toolbar between shown and hidden by drawing the subclass content through
 * gui inside a scroll view whose width grows or shrinks over AnimationPeriod seconds. Gui
 * dispatches on state, and each Hide or Show click moves the state forward one step per GUI pass.
 * ChangeState and ChangeStateNoBlock consume the event and leave the pass via ExitGUI. While an
 * animation runs, Update is registered on EditorApplication.update so the repository window
 * repaints every tick.
 */
using System;
using BansheeGz.BGDatabase;
using UnityEditor;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
	public class BGFoldableToolbar
	{
		/// <summary>
		/// Folding runs UnFolded, StartFolding, Folding, Folded; unfolding runs Folded,
		/// StartUnfolding, Unfolding, UnFolded.
		/// </summary>
		private enum States
		{
			UnFolded,
			StartFolding,
			Folding,
			Folded,
			StartUnfolding,
			Unfolding,
		}

		private States state;
		/// <summary>
		/// Seconds since editor startup when the current animation began; -1 when none runs.
		/// </summary>
		private double animationStart = -1;
		protected Action gui;
		protected Action<bool> setFolded;
		private float unfoldedWidth;
		private const double AnimationPeriod = 0.33;

		private static GUIStyle background;
		/// <summary>
		/// Built lazily and rebuilt whenever it is null or its normal background texture has become
		/// null.
		/// </summary>
		private static GUIStyle Background => background != null && background.normal.background != null ? background : (background = new GUIStyle(BGStyle.TableBack)
		{
			margin = new RectOffset(0, 0, 0, 0),
			padding = new RectOffset(1, 1, 1, 1)
		});

		private GUILayoutOption[] Options => BGEditorUtility.GetOptions(9, 22);

		public BGFoldableToolbar(bool folded, Action<bool> setFolded, Action gui)
		{
			this.gui = gui;
			this.setFolded = setFolded;
			state = folded ? States.Folded : States.UnFolded;
		}


		/// <summary>
		/// StartFolding still draws the full toolbar, so its width can be measured before shrinking
		/// starts.
		/// </summary>
		public void Gui()
		{
			switch (state)
			{
				case States.UnFolded:
				case States.StartFolding:
					UnfoldedGui();
					break;
				case States.Folding:
					FoldingGui();
					break;
				case States.Folded:
					FoldedGui();
					break;
				case States.StartUnfolding:
				case States.Unfolding:
					UnfoldingGui();
					break;
				default:
					throw new ArgumentOutOfRangeException();
			}
		}

		private void UnfoldingGui()
		{
			// Once the period has elapsed, the switch to UnFolded waits for a pass where
			// EventIsRepaint holds.
			var startingOffset = EditorApplication.timeSinceStartup - animationStart;
			if (startingOffset >= AnimationPeriod && BGEditorUtility.EventIsRepaint)
			{
				ChangeStateNoBlock(States.UnFolded);
				return;
			}

			switch (state)
			{
				case States.StartUnfolding:
				{
					// This first pass draws the content only so DrawConstantWidth can record
					// unfoldedWidth; the width animation starts on the next pass.
					EditorGUILayout.BeginScrollView(new Vector2(0, 0), GUIStyle.none, GUIStyle.none, GUILayout.Width(100));
					BGEditorUtility.Horizontal(() => { DrawConstantWidth(); });
					EditorGUILayout.EndScrollView();
					if (BGEditorUtility.EventIsRepaint)
					{
						state = States.Unfolding;
						GUIUtility.ExitGUI();
					}

					break;
				}


				case States.Unfolding:
				{
					// Example: unfoldedWidth 200 and 0.165 s elapsed give ratio 0.5, width 100 and
					// scroll x 100, so the right half of the content shows.
					var ratio = (float) (startingOffset / AnimationPeriod);
					var width = unfoldedWidth * ratio;
					EditorGUILayout.BeginScrollView(new Vector2(unfoldedWidth - width, 0), GUIStyle.none, GUIStyle.none, GUILayout.Width(width));
					BGEditorUtility.Horizontal(gui);
					EditorGUILayout.EndScrollView();
					GUILayout.Label(BGStyle.UnicodeTriangleRight, BGStyle.ButtonFoldOut, Options);
					break;
				}
				default:
					throw new ArgumentOutOfRangeException();
			}
		}

		private void FoldedGui()
		{
			BGEditorUtility.Horizontal(Background, () =>
			{
				if (GUILayout.Button(new GUIContent(BGStyle.UnicodeTriangleRight, "Show"), BGStyle.ButtonFoldOut, Options))
				{
					setFolded(false);
					ChangeState(States.StartUnfolding);
				}
			});
		}

		private void FoldingGui()
		{
			var startingOffset = EditorApplication.timeSinceStartup - animationStart;
			if (startingOffset >= AnimationPeriod && BGEditorUtility.EventIsRepaint)
			{
				ChangeStateNoBlock(States.Folded);
				return;
			}

			var ratio = (float) (startingOffset / AnimationPeriod);
			// With unfoldedWidth 200 and ratio 0.25, the view is 150 wide and scrolled by 50, so
			// the content slides out to the left.
			var width = unfoldedWidth * (1 - ratio);
			EditorGUILayout.BeginScrollView(new Vector2(unfoldedWidth - width, 0), GUIStyle.none, GUIStyle.none, GUILayout.Width(width));
			BGEditorUtility.Horizontal(gui);
			EditorGUILayout.EndScrollView();
			GUILayout.Label(BGStyle.UnicodeTriangleLeft, BGStyle.ButtonFoldIn, Options);
		}

		private void UnfoldedGui()
		{
			var repaint = BGEditorUtility.EventIsRepaint;
			var delta = 0f;
			BGEditorUtility.Horizontal(Background, DrawFoldIn);
			// Both blocks read the same last rect (the background row), so unfoldedWidth ends up
			// as its width; ChangeState then exits the pass.
			if (state == States.StartFolding & repaint)
			{
				var rect = GUILayoutUtility.GetLastRect();
				delta = rect.x;
			}

			if (state == States.StartFolding & repaint)
			{
				var rect = GUILayoutUtility.GetLastRect();
				unfoldedWidth = rect.xMax - delta;
				ChangeState(States.Folding);
			}
		}

		/// <summary>
		/// Starts an animation: stamps the start time and subscribes Update so the window keeps
		/// repainting without input.
		/// </summary>
		private void ChangeState(States value)
		{
			state = value;
			animationStart = EditorApplication.timeSinceStartup;
			EditorApplication.update += Update;
			Event.current.Use(); //otherwise animation is way laggy
			GUIUtility.ExitGUI();
		}

		/// <summary>
		/// Ends an animation by clearing the start time and unsubscribing Update.
		/// </summary>
		private void ChangeStateNoBlock(States value)
		{
			state = value;
			animationStart = -1;
			EditorApplication.update -= Update;
			Event.current.Use(); //otherwise animation is way laggy
			GUIUtility.ExitGUI();
		}

		private void Update()
		{
			if (!BGRepoWindow.Active)
			{
				EditorApplication.update -= Update;
				return;
			}

			BGRepoWindow.RepaintInstance();
		}

		private void DrawConstantWidth()
		{
			gui();
			if (BGEditorUtility.EventIsRepaint) unfoldedWidth = GUILayoutUtility.GetLastRect().xMax;
		}

		private void DrawFoldIn()
		{
			gui();
			if (GUILayout.Button(new GUIContent(BGStyle.UnicodeTriangleLeft, "Hide"), BGStyle.ButtonFoldIn, Options))
			{
				setFolded(true);
				// Only marks the state; the width is measured in UnfoldedGui after the background
				// row has been laid out.
				state = States.StartFolding;
			}
		}
	}
}
