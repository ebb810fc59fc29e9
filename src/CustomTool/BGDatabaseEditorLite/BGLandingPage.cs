/*
 * Draws a centered, fixed-size welcome panel over a tiled background with two pages: example links
 * plus help, and a project-creation wizard. Which page shows is kept in static fields, so the
 * choice is shared by every call and persists between repaints. The Create project and Back
 * buttons start a BGWizardTransition between the two page methods and switch _state at the same
 * moment. Landing keeps drawing that transition until it reports Ended on a repaint, and only then
 * draws the selected page directly. The optional Excel import is reached by reflection.
 */
using System;
using UnityEngine;
using UnityEditor;
using BansheeGz.BGDatabase;

namespace BansheeGz.BGDatabase.Editor
{
	///  <summary>Page for new user of database editor</summary>
	public static class BGLandingPage
	{
		private const int Width = 650;
		private const int MainHeight = 300;

		private static State _state;
		private static BGWizardTransition _transition;
		private static BGPaneSettingsMain _paneSettingsMain;
		/// <summary>
		/// Resolved once by name. When the type is not found, this is null, and the Excel toggle is
		/// hidden.
		/// </summary>
		private static readonly Type _excelParserType = BGUtil.GetType("BansheeGz.BGDatabase.BGEditorExport");
		private static bool _isExcel;

		private enum State { Landing, Wizard }

		public static void Gui()
		{
			BGEditorUtility.Horizontal(() =>
			{
				GUILayout.FlexibleSpace();

				BGEditorUtility.Vertical(BGStyle.Landing_pageMain, () =>
				{
					BGEditorUtility.WindowLayout("Welcome to BansheeGz Editor", () =>
					{
						BGEditorUtility.Horizontal(() =>
						{
							// A 1-pixel-wide rect that stretches vertically. Its height supplies
							// the background height, because LandingGui's own rect is only 1 pixel
							// tall.
							var heightRect = GUILayoutUtility.GetRect(0, 1, new GUIStyle {stretchHeight = true}, GUILayout.Width(1));

							BGEditorUtility.Vertical(() => LandingGui(heightRect));
						});
					});
				}, GUILayout.Width(Width), GUILayout.Height(MainHeight));

				GUILayout.FlexibleSpace();
			});
		}

		private static void LandingGui(Rect heightRect)
		{
			// A 1-pixel-high rect that stretches horizontally, used only for its x, y and width.
			var rect = GUILayoutUtility.GetRect(1, 0, new GUIStyle {stretchWidth = true}, GUILayout.Height(1));

			if (BGEditorUtility.EventIsRepaint)
			{
				var width = rect.width;
				var height = heightRect.height;

				var texture = BGBinaryResources.LandingBackground.Texture;
				var textureDimension = texture.width;

				// Texture coordinates are the area size in texture widths. For example, a 650-wide
				// area over a 260-pixel texture spans u from 0 to 2.5. The height is also divided
				// by the width, so the texture is treated as square.
				GUI.DrawTextureWithTexCoords(
					new Rect(rect.x, rect.y, width, height),
					texture,
					new Rect(0, 0, width / textureDimension, height / textureDimension));
			}

			Landing();
		}

		private static void Landing()
		{
			if (_transition != null)
			{
				_transition.Gui();
				// The transition is cleared only on a repaint, so the Layout and Repaint passes of
				// one frame draw the same controls. The rest of that GUI pass is then abandoned
				// through ExitGui.
				if (_transition.Ended && BGEditorUtility.EventIsRepaint)
				{
					_transition = null;
					BGEditorUtility.ExitGui();
				}
			}
			else
			{
				switch (_state)
				{
					case State.Landing: LandingDefaultGui(); break;
					case State.Wizard: LandingWizardGui(); break;
					default:
						throw new ArgumentOutOfRangeException();
				}
			}
		}

		private static void LandingDefaultGui()
		{
			BGEditorUtility.Vertical(() =>
			{
				BGEditorUtility.Horizontal(() =>
				{
					GUILayout.FlexibleSpace();
					GUILayout.Label(BGBinaryResources.LandingTitle.Texture);
					GUILayout.FlexibleSpace();
				});

				GUILayout.Space(5);

				BGEditorUtility.Horizontal(() =>
				{
					GUILayout.FlexibleSpace();
					Png(BGBinaryResources.Example3D.Texture, "https://examples.example/3d");
					GUILayout.Space(20);
					Png(BGBinaryResources.Example2D.Texture, "https://examples.example/2d");
					GUILayout.FlexibleSpace();
				});

				GUILayout.Space(5);

				BGEditorUtility.Horizontal(() =>
				{
					GUILayout.FlexibleSpace();
					Png(BGBinaryResources.ExampleLocalization.Texture, "https://examples.example/localization");
					GUILayout.Space(20);
					Png(BGBinaryResources.ExampleAll.Texture, "https://examples.example/all");
					GUILayout.FlexibleSpace();
				});

				GUILayout.FlexibleSpace();

				//help box
				BGEditorUtility.Horizontal(() =>
				{
					BGEditorUtility.HelpBox("If you are new user just read the following: " + "\nAdd -> " + "\n- Database editor to your project " +
					                        "\n- Example project to this window (click Create project button) " + "\n- Example project is saved under Assets/Resources" +
					                        "\n- Watch scripts (*.cs files) in the Assets/Scripts forlder" + "\n- Whatch all other assets/code in the Assets/ folder (usually help scripts)" +
					                        "\n- Then open Example scene in the Scenes folder and hit play"
						, MessageType.Info);
				});

				BGEditorUtility.Horizontal(() =>
				{
					Button("Refresh", () => { BGRepoWindow.Instance.Reload(); });

					Button("Create project", () =>
					{
						// Creating the example project is refused while the game is running.
						BGEditorUtility.ExitIf(Application.isPlaying, "Can't create project when the game is running");
						// The transition is given both page-drawing methods. The Back button
						// passes true instead of false here.
						_transition = new BGWizardTransition(LandingDefaultGui, LandingWizardGui, false, () => Width, BGRepoWindow.Instance);
						_state = State.Wizard;
					});
				});
			});
		}

		private static void LandingWizardGui()
		{
			// Set by the import button inside the lambda and returned to CreateNewGui. After the
			// layout, it triggers the Excel import only when the Excel toggle is on.
			var create = false;
			BGEditorUtility.Vertical(() =>
			{
				Button("Back", () =>
				{
					_transition = new BGWizardTransition(LandingDefaultGui, LandingWizardGui, true, () => Width, BGRepoWindow.Instance);
					_state = State.Landing;
				});

				// Created on first use and then reused on every later frame.
				if (_paneSettingsMain == null)
				{
					_paneSettingsMain = new BGPaneSettingsMain();
				}

				_paneSettingsMain.CreateNewGui(() =>
				{
					GUILayout.FlexibleSpace();
					if (_excelParserType != null)
					{
						_isExcel = GUILayout.Toggle(_isExcel, "Include Excel example\n(require Office Interop Excel in Addons list)", BGStyle.Editor_Toggle);
					}

					Button(_isExcel ? "Import example -> Excel" : "Import example", () => { create = true; });
					return create;
				});
			});

			if (create && _isExcel)
			{
				ImportExcel();
			}
		}

		private static void ImportExcel()
		{
			// Calls the static ImportStatic method of the reflected type with two null data
			// sources and true.
			BGPrivate.Invoke(_excelParserType, "ImportStatic", new Type[] {typeof(BGDsExcel), typeof(BGDsGoogleSheets), typeof(bool)},
				new object[] {null, null, true});
		}

		private static void Png(Texture2D texture, string url)
		{
			// Each example link is a fixed 250x55 clickable image with a link cursor. Clicking it
			// opens the URL in the browser.
			var width = 250;
			var height = 55;
			var rect = GUILayoutUtility.GetRect(width, height);
			EditorGUIUtility.AddCursorRect(rect, MouseCursor.Link);
			if (!GUI.Button(rect, texture, GUIStyle.none)) return;

			Application.OpenURL(url);
		}

		///  <summary>Landing page stile button</summary>
		public static void Button(string message, Action action)
		{
			// Builds a new 17-point style on every call, and runs the action only on the frame the
			// button is clicked.
			if (!GUILayout.Button(message, new GUIStyle(BGStyle.Button) {fontSize = 17}, GUILayout.Height(40))) return;
			action();
		}
	}
}
