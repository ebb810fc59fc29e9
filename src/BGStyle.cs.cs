/*
 * Maps each named editor style to the same-named static GUIStyle of BGStyleLight or BGStyleDark,
 * picked by the shared static GuiSkin field. A caller reads a property such as Cell or ButtonAdd.
 * Its getter then switches on GuiSkin at that moment and returns the matching skin member, with
 * nothing cached in this class. GuiSkin is loaded from BGEditorPrefs once, when the type is first
 * initialized, and any later assignment to it redirects every following read. Any GuiSkin value
 * other than Light or Dark makes every getter throw ArgumentException.
 */
using System;
using UnityEditor;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
	/// <summary>
	/// Holds all BG Database editor GUI styles
	///  <para>see also <seealso cref="BGGuiSkin"/></para>
	///  <para>see also <seealso cref="BGStyleLight"/></para>
	///  <para>see also <seealso cref="BGStyleDark"/></para>
	/// </summary>
	public partial class BGStyle
	{
		/// <summary>
		/// Shared selector for every getter below. The static initializer runs once, on first use
		/// of BGStyle, so a preference changed afterwards is not seen here until code assigns this
		/// public field directly. The explicit cast does not check that the stored value is Light
		/// or Dark. An unknown value is reported only when a style is first read, by the
		/// ArgumentException in the default branches.
		/// </summary>
		public static BGGuiSkin GuiSkin = (BGGuiSkin) BGEditorPrefs.GuiSkin;

		/// <summary>
		/// Pattern for every property in this class: read GuiSkin, then return the member with the
		/// same name from BGStyleLight for Light or from BGStyleDark for Dark. For example, with
		/// GuiSkin set to Dark, Editor_label yields BGStyleDark.Editor_label. A new style needs a
		/// member with that exact name in both skin classes and a getter here with both cases, or
		/// this file fails to compile.
		/// </summary>
		public static GUIStyle Editor_label
		{
			get
			{
				// The switch runs on every read and nothing is stored, so an assignment to GuiSkin
				// changes what the very next access returns, with no reset step in this class.
				switch (GuiSkin)
				{
					case BGGuiSkin.Light:
						return BGStyleLight.Editor_label;
					case BGGuiSkin.Dark:
						return BGStyleDark.Editor_label;
					default:
						// Light and Dark are the only accepted values, and no skin is used as a
						// fallback. The message is built from the enum's string form, so the
						// unhandled GuiSkin value appears in the exception text.
						throw new ArgumentException("" + GuiSkin);
				}
			}
		}

		/// <summary>
		/// A caller that keeps the returned GUIStyle in its own field keeps the old skin's style
		/// after GuiSkin changes. Reading the property at each use picks up the current skin.
		/// </summary>
		public static GUIStyle Editor_textField
		{
			get
			{
				switch (GuiSkin)
				{
					case BGGuiSkin.Light:
						return BGStyleLight.Editor_textField;
					case BGGuiSkin.Dark:
						return BGStyleDark.Editor_textField;
					default:
						throw new ArgumentException("" + GuiSkin);
				}
			}
		}

		/// <summary>
		/// Differs from Editor_Toggle only in letter case. C# treats the two as separate
		/// properties, each mapped to the member with exactly the same casing in both skin classes,
		/// so a caller must use the intended spelling.
		/// </summary>
		public static GUIStyle Editor_toggle
		{
			get
			{
				switch (GuiSkin)
				{
					case BGGuiSkin.Light:
						return BGStyleLight.Editor_toggle;
					case BGGuiSkin.Dark:
						return BGStyleDark.Editor_toggle;
					default:
						throw new ArgumentException("" + GuiSkin);
				}
			}
		}

		/// <summary>
		/// Same dispatch as Editor_label. The Light branch is tested first, but since the cases are
		/// distinct values the order of the two branches does not change the result.
		/// </summary>
		public static GUIStyle Editor_textArea
		{
			get
			{
				switch (GuiSkin)
				{
					case BGGuiSkin.Light:
						return BGStyleLight.Editor_textArea;
					case BGGuiSkin.Dark:
						return BGStyleDark.Editor_textArea;
					default:
						throw new ArgumentException("" + GuiSkin);
				}
			}
		}

		/// <summary>
		/// Throws for an unhandled GuiSkin before touching either skin class, so neither
		/// BGStyleLight nor BGStyleDark is accessed on that path.
		/// </summary>
		public static GUIStyle Editor_HelpBox
		{
			get
			{
				switch (GuiSkin)
				{
					case BGGuiSkin.Light:
						return BGStyleLight.Editor_HelpBox;
					case BGGuiSkin.Dark:
						return BGStyleDark.Editor_HelpBox;
					default:
						throw new ArgumentException("" + GuiSkin);
				}
			}
		}

		/// <summary>
		/// Counterpart of Editor_toggle with a capital T. The two are not aliases and return
		/// whatever their separately named skin members hold.
		/// </summary>
		public static GUIStyle Editor_Toggle
		{
			get
			{
				switch (GuiSkin)
				{
					case BGGuiSkin.Light:
						return BGStyleLight.Editor_Toggle;
					case BGGuiSkin.Dark:
						return BGStyleDark.Editor_Toggle;
					default:
						throw new ArgumentException("" + GuiSkin);
				}
			}
		}

		/// <summary>
		/// Each getter reads GuiSkin exactly once, so a single call cannot mix the two skins.
		/// Separate calls can, if GuiSkin is reassigned between them.
		/// </summary>
		public static GUIStyle Editor_MiniPopup
		{
			get
			{
				switch (GuiSkin)
				{
					case BGGuiSkin.Light:
						return BGStyleLight.Editor_MiniPopup;
					case BGGuiSkin.Dark:
						return BGStyleDark.Editor_MiniPopup;
					default:
						throw new ArgumentException("" + GuiSkin);
				}
			}
		}

		/// <summary>
		/// Editor_miniButtonLeft, Editor_miniButton, Editor_miniButtonMid and
		/// Editor_miniButtonRight are four independent getters. Choosing which one to draw is up to
		/// the caller, because this class selects only the skin.
		/// </summary>
		public static GUIStyle Editor_miniButtonLeft
		{
			get
			{
				switch (GuiSkin)
				{
					case BGGuiSkin.Light:
						return BGStyleLight.Editor_miniButtonLeft;
					case BGGuiSkin.Dark:
						return BGStyleDark.Editor_miniButtonLeft;
					default:
						throw new ArgumentException("" + GuiSkin);
				}
			}
		}

		/// <summary>
		/// Unsuffixed member of the mini button set; it resolves the same way as its Left, Mid and
		/// Right siblings.
		/// </summary>
		public static GUIStyle Editor_miniButton
		{
			get
			{
				switch (GuiSkin)
				{
					case BGGuiSkin.Light:
						return BGStyleLight.Editor_miniButton;
					case BGGuiSkin.Dark:
						return BGStyleDark.Editor_miniButton;
					default:
						throw new ArgumentException("" + GuiSkin);
				}
			}
		}

		/// <summary>
		/// Mid variant of the mini button set; it maps to BGStyleLight.Editor_miniButtonMid or
		/// BGStyleDark.Editor_miniButtonMid.
		/// </summary>
		public static GUIStyle Editor_miniButtonMid
		{
			get
			{
				switch (GuiSkin)
				{
					case BGGuiSkin.Light:
						return BGStyleLight.Editor_miniButtonMid;
					case BGGuiSkin.Dark:
						return BGStyleDark.Editor_miniButtonMid;
					default:
						throw new ArgumentException("" + GuiSkin);
				}
			}
		}

		/// <summary>
		/// Right end of the mini button set; both branches name the member with the same spelling,
		/// including the lowercase mini.
		/// </summary>
		public static GUIStyle Editor_miniButtonRight
		{
			get
			{
				switch (GuiSkin)
				{
					case BGGuiSkin.Light:
						return BGStyleLight.Editor_miniButtonRight;
					case BGGuiSkin.Dark:
						return BGStyleDark.Editor_miniButtonRight;
					default:
						throw new ArgumentException("" + GuiSkin);
				}
			}
		}

		/// <summary>
		/// First of the CellHeader family. CellHeader, CellHeaderLTB, CellHeaderLRB, CellHeaderDesc
		/// and CellHeaderAsc each map to their own member per skin.
		/// </summary>
		public static GUIStyle CellHeader
		{
			get
			{
				switch (GuiSkin)
				{
					case BGGuiSkin.Light:
						return BGStyleLight.CellHeader;
					case BGGuiSkin.Dark:
						return BGStyleDark.CellHeader;
					default:
						throw new ArgumentException("" + GuiSkin);
				}
			}
		}

		/// <summary>
		/// The LTB suffix is part of the member name in both skin classes. A rename here must be
		/// matched in BGStyleLight and BGStyleDark.
		/// </summary>
		public static GUIStyle CellHeaderLTB
		{
			get
			{
				switch (GuiSkin)
				{
					case BGGuiSkin.Light:
						return BGStyleLight.CellHeaderLTB;
					case BGGuiSkin.Dark:
						return BGStyleDark.CellHeaderLTB;
					default:
						throw new ArgumentException("" + GuiSkin);
				}
			}
		}

		/// <summary>
		/// Separate from CellHeaderLTB even though the names differ only in the middle letter. Each
		/// resolves on its own.
		/// </summary>
		public static GUIStyle CellHeaderLRB
		{
			get
			{
				switch (GuiSkin)
				{
					case BGGuiSkin.Light:
						return BGStyleLight.CellHeaderLRB;
					case BGGuiSkin.Dark:
						return BGStyleDark.CellHeaderLRB;
					default:
						throw new ArgumentException("" + GuiSkin);
				}
			}
		}

		/// <summary>
		/// CellHeaderDesc and CellHeaderAsc are a pair. This getter reads no state besides GuiSkin,
		/// so the caller decides which of the two applies.
		/// </summary>
		public static GUIStyle CellHeaderDesc
		{
			get
			{
				switch (GuiSkin)
				{
					case BGGuiSkin.Light:
						return BGStyleLight.CellHeaderDesc;
					case BGGuiSkin.Dark:
						return BGStyleDark.CellHeaderDesc;
					default:
						throw new ArgumentException("" + GuiSkin);
				}
			}
		}

		/// <summary>
		/// Ascending counterpart of CellHeaderDesc, resolved independently against the same GuiSkin
		/// value.
		/// </summary>
		public static GUIStyle CellHeaderAsc
		{
			get
			{
				switch (GuiSkin)
				{
					case BGGuiSkin.Light:
						return BGStyleLight.CellHeaderAsc;
					case BGGuiSkin.Dark:
						return BGStyleDark.CellHeaderAsc;
					default:
						throw new ArgumentException("" + GuiSkin);
				}
			}
		}

		/// <summary>
		/// Cell, CellLB, Cell2 and Cell2LB are four distinct styles per skin. For example, with
		/// Light selected, Cell2LB returns BGStyleLight.Cell2LB, never BGStyleLight.Cell.
		/// </summary>
		public static GUIStyle Cell
		{
			get
			{
				switch (GuiSkin)
				{
					case BGGuiSkin.Light:
						return BGStyleLight.Cell;
					case BGGuiSkin.Dark:
						return BGStyleDark.Cell;
					default:
						throw new ArgumentException("" + GuiSkin);
				}
			}
		}

		/// <summary>
		/// The LB-suffixed getters in this class come in pairs with an unsuffixed name. Each half
		/// of a pair is a separate member in both skin classes.
		/// </summary>
		public static GUIStyle CellLB
		{
			get
			{
				switch (GuiSkin)
				{
					case BGGuiSkin.Light:
						return BGStyleLight.CellLB;
					case BGGuiSkin.Dark:
						return BGStyleDark.CellLB;
					default:
						throw new ArgumentException("" + GuiSkin);
				}
			}
		}

		/// <summary>
		/// Second cell style, alongside Cell. The choice between Cell and Cell2 belongs to the
		/// caller.
		/// </summary>
		public static GUIStyle Cell2
		{
			get
			{
				switch (GuiSkin)
				{
					case BGGuiSkin.Light:
						return BGStyleLight.Cell2;
					case BGGuiSkin.Dark:
						return BGStyleDark.Cell2;
					default:
						throw new ArgumentException("" + GuiSkin);
				}
			}
		}

		/// <summary>
		/// LB partner of Cell2, resolved by the same two-way switch on GuiSkin.
		/// </summary>
		public static GUIStyle Cell2LB
		{
			get
			{
				switch (GuiSkin)
				{
					case BGGuiSkin.Light:
						return BGStyleLight.Cell2LB;
					case BGGuiSkin.Dark:
						return BGStyleDark.Cell2LB;
					default:
						throw new ArgumentException("" + GuiSkin);
				}
			}
		}

		/// <summary>
		/// CellSelected has no LB partner in this class, unlike most Cell getters.
		/// </summary>
		public static GUIStyle CellSelected
		{
			get
			{
				switch (GuiSkin)
				{
					case BGGuiSkin.Light:
						return BGStyleLight.CellSelected;
					case BGGuiSkin.Dark:
						return BGStyleDark.CellSelected;
					default:
						throw new ArgumentException("" + GuiSkin);
				}
			}
		}

		/// <summary>
		/// CellPopup and CellPopupLB follow the usual pair pattern: two names, two members per
		/// skin.
		/// </summary>
		public static GUIStyle CellPopup
		{
			get
			{
				switch (GuiSkin)
				{
					case BGGuiSkin.Light:
						return BGStyleLight.CellPopup;
					case BGGuiSkin.Dark:
						return BGStyleDark.CellPopup;
					default:
						throw new ArgumentException("" + GuiSkin);
				}
			}
		}

		/// <summary>
		/// LB partner of CellPopup; an unhandled skin value throws here just as it does for the
		/// unsuffixed getter.
		/// </summary>
		public static GUIStyle CellPopupLB
		{
			get
			{
				switch (GuiSkin)
				{
					case BGGuiSkin.Light:
						return BGStyleLight.CellPopupLB;
					case BGGuiSkin.Dark:
						return BGStyleDark.CellPopupLB;
					default:
						throw new ArgumentException("" + GuiSkin);
				}
			}
		}

		/// <summary>
		/// CellToggle and CellToggleLB are separate from Editor_toggle and Editor_Toggle. They map
		/// to different member names in the skin classes.
		/// </summary>
		public static GUIStyle CellToggle
		{
			get
			{
				switch (GuiSkin)
				{
					case BGGuiSkin.Light:
						return BGStyleLight.CellToggle;
					case BGGuiSkin.Dark:
						return BGStyleDark.CellToggle;
					default:
						throw new ArgumentException("" + GuiSkin);
				}
			}
		}

		/// <summary>
		/// LB partner of CellToggle.
		/// </summary>
		public static GUIStyle CellToggleLB
		{
			get
			{
				switch (GuiSkin)
				{
					case BGGuiSkin.Light:
						return BGStyleLight.CellToggleLB;
					case BGGuiSkin.Dark:
						return BGStyleDark.CellToggleLB;
					default:
						throw new ArgumentException("" + GuiSkin);
				}
			}
		}

		/// <summary>
		/// Base of the CellButton family. The NoValue, Invalid and WithArrow variants below each
		/// have their own getter and LB partner.
		/// </summary>
		public static GUIStyle CellButton
		{
			get
			{
				switch (GuiSkin)
				{
					case BGGuiSkin.Light:
						return BGStyleLight.CellButton;
					case BGGuiSkin.Dark:
						return BGStyleDark.CellButton;
					default:
						throw new ArgumentException("" + GuiSkin);
				}
			}
		}

		/// <summary>
		/// LB partner of CellButton.
		/// </summary>
		public static GUIStyle CellButtonLB
		{
			get
			{
				switch (GuiSkin)
				{
					case BGGuiSkin.Light:
						return BGStyleLight.CellButtonLB;
					case BGGuiSkin.Dark:
						return BGStyleDark.CellButtonLB;
					default:
						throw new ArgumentException("" + GuiSkin);
				}
			}
		}

		/// <summary>
		/// NoValue variant of CellButton. Whether a cell is drawn with this or with CellButton is
		/// decided outside this class.
		/// </summary>
		public static GUIStyle CellButtonNoValue
		{
			get
			{
				switch (GuiSkin)
				{
					case BGGuiSkin.Light:
						return BGStyleLight.CellButtonNoValue;
					case BGGuiSkin.Dark:
						return BGStyleDark.CellButtonNoValue;
					default:
						throw new ArgumentException("" + GuiSkin);
				}
			}
		}

		/// <summary>
		/// LB partner of CellButtonNoValue.
		/// </summary>
		public static GUIStyle CellButtonNoValueLB
		{
			get
			{
				switch (GuiSkin)
				{
					case BGGuiSkin.Light:
						return BGStyleLight.CellButtonNoValueLB;
					case BGGuiSkin.Dark:
						return BGStyleDark.CellButtonNoValueLB;
					default:
						throw new ArgumentException("" + GuiSkin);
				}
			}
		}

		/// <summary>
		/// Maps to the TableName member of the selected skin class, like every other property here.
		/// </summary>
		public static GUIStyle TableName
		{
			get
			{
				switch (GuiSkin)
				{
					case BGGuiSkin.Light:
						return BGStyleLight.TableName;
					case BGGuiSkin.Dark:
						return BGStyleDark.TableName;
					default:
						throw new ArgumentException("" + GuiSkin);
				}
			}
		}

		/// <summary>
		/// SplitterPaneLeft and SplitterPaneRight are two getters resolved independently. Each call
		/// re-reads GuiSkin.
		/// </summary>
		public static GUIStyle SplitterPaneLeft
		{
			get
			{
				switch (GuiSkin)
				{
					case BGGuiSkin.Light:
						return BGStyleLight.SplitterPaneLeft;
					case BGGuiSkin.Dark:
						return BGStyleDark.SplitterPaneLeft;
					default:
						throw new ArgumentException("" + GuiSkin);
				}
			}
		}

		/// <summary>
		/// Right-hand counterpart of SplitterPaneLeft.
		/// </summary>
		public static GUIStyle SplitterPaneRight
		{
			get
			{
				switch (GuiSkin)
				{
					case BGGuiSkin.Light:
						return BGStyleLight.SplitterPaneRight;
					case BGGuiSkin.Dark:
						return BGStyleDark.SplitterPaneRight;
					default:
						throw new ArgumentException("" + GuiSkin);
				}
			}
		}

		/// <summary>
		/// ButtonAdd, ButtonDelete and ButtonDeleteNB are separate members in each skin class, so
		/// each can differ between Light and Dark.
		/// </summary>
		public static GUIStyle ButtonAdd
		{
			get
			{
				switch (GuiSkin)
				{
					case BGGuiSkin.Light:
						return BGStyleLight.ButtonAdd;
					case BGGuiSkin.Dark:
						return BGStyleDark.ButtonAdd;
					default:
						throw new ArgumentException("" + GuiSkin);
				}
			}
		}

		public static GUIStyle ButtonDelete
		{
			get
			{
				switch (GuiSkin)
				{
					case BGGuiSkin.Light:
						return BGStyleLight.ButtonDelete;
					case BGGuiSkin.Dark:
						return BGStyleDark.ButtonDelete;
					default:
						throw new ArgumentException("" + GuiSkin);
				}
			}
		}

		/// <summary>
		/// The NB suffix is kept as it stands in both skin classes. It is not derived from
		/// ButtonDelete at run time.
		/// </summary>
		public static GUIStyle ButtonDeleteNB
		{
			get
			{
				switch (GuiSkin)
				{
					case BGGuiSkin.Light:
						return BGStyleLight.ButtonDeleteNB;
					case BGGuiSkin.Dark:
						return BGStyleDark.ButtonDeleteNB;
					default:
						throw new ArgumentException("" + GuiSkin);
				}
			}
		}

		/// <summary>
		/// Pane, LabelMultiline, Logo and TableBack all use the same two-branch dispatch, with no
		/// extra logic per style.
		/// </summary>
		public static GUIStyle Pane
		{
			get
			{
				switch (GuiSkin)
				{
					case BGGuiSkin.Light:
						return BGStyleLight.Pane;
					case BGGuiSkin.Dark:
						return BGStyleDark.Pane;
					default:
						throw new ArgumentException("" + GuiSkin);
				}
			}
		}

		public static GUIStyle LabelMultiline
		{
			get
			{
				switch (GuiSkin)
				{
					case BGGuiSkin.Light:
						return BGStyleLight.LabelMultiline;
					case BGGuiSkin.Dark:
						return BGStyleDark.LabelMultiline;
					default:
						throw new ArgumentException("" + GuiSkin);
				}
			}
		}

		/// <summary>
		/// Logo is looked up by name in both skin classes like any other style. No special case
		/// exists for it here.
		/// </summary>
		public static GUIStyle Logo
		{
			get
			{
				switch (GuiSkin)
				{
					case BGGuiSkin.Light:
						return BGStyleLight.Logo;
					case BGGuiSkin.Dark:
						return BGStyleDark.Logo;
					default:
						throw new ArgumentException("" + GuiSkin);
				}
			}
		}

		public static GUIStyle TableBack
		{
			get
			{
				switch (GuiSkin)
				{
					case BGGuiSkin.Light:
						return BGStyleLight.TableBack;
					case BGGuiSkin.Dark:
						return BGStyleDark.TableBack;
					default:
						throw new ArgumentException("" + GuiSkin);
				}
			}
		}

		/// <summary>
		/// Settings and SettingsRed are two independent getters. Nothing in this class switches
		/// between them.
		/// </summary>
		public static GUIStyle Settings
		{
			get
			{
				switch (GuiSkin)
				{
					case BGGuiSkin.Light:
						return BGStyleLight.Settings;
					case BGGuiSkin.Dark:
						return BGStyleDark.Settings;
					default:
						throw new ArgumentException("" + GuiSkin);
				}
			}
		}

		/// <summary>
		/// CellIncluded has no LB partner in this class.
		/// </summary>
		public static GUIStyle CellIncluded
		{
			get
			{
				switch (GuiSkin)
				{
					case BGGuiSkin.Light:
						return BGStyleLight.CellIncluded;
					case BGGuiSkin.Dark:
						return BGStyleDark.CellIncluded;
					default:
						throw new ArgumentException("" + GuiSkin);
				}
			}
		}

		/// <summary>
		/// Button and ButtonNoValue form a pair that mirrors CellButton and CellButtonNoValue, but
		/// they map to different skin members.
		/// </summary>
		public static GUIStyle Button
		{
			get
			{
				switch (GuiSkin)
				{
					case BGGuiSkin.Light:
						return BGStyleLight.Button;
					case BGGuiSkin.Dark:
						return BGStyleDark.Button;
					default:
						throw new ArgumentException("" + GuiSkin);
				}
			}
		}

		public static GUIStyle ButtonNoValue
		{
			get
			{
				switch (GuiSkin)
				{
					case BGGuiSkin.Light:
						return BGStyleLight.ButtonNoValue;
					case BGGuiSkin.Dark:
						return BGStyleDark.ButtonNoValue;
					default:
						throw new ArgumentException("" + GuiSkin);
				}
			}
		}

		/// <summary>
		/// Tab is separate from the TabCompact, TabCompactBack and TabCompactActive getters near
		/// the end of the class.
		/// </summary>
		public static GUIStyle Tab
		{
			get
			{
				switch (GuiSkin)
				{
					case BGGuiSkin.Light:
						return BGStyleLight.Tab;
					case BGGuiSkin.Dark:
						return BGStyleDark.Tab;
					default:
						throw new ArgumentException("" + GuiSkin);
				}
			}
		}

		public static GUIStyle Attention
		{
			get
			{
				switch (GuiSkin)
				{
					case BGGuiSkin.Light:
						return BGStyleLight.Attention;
					case BGGuiSkin.Dark:
						return BGStyleDark.Attention;
					default:
						throw new ArgumentException("" + GuiSkin);
				}
			}
		}

		/// <summary>
		/// Copy is distinct from ButtonCopy, CopyEnabled, CopyDisabled and the CopyIndicator
		/// getters. Each name maps to its own member per skin.
		/// </summary>
		public static GUIStyle Copy
		{
			get
			{
				switch (GuiSkin)
				{
					case BGGuiSkin.Light:
						return BGStyleLight.Copy;
					case BGGuiSkin.Dark:
						return BGStyleDark.Copy;
					default:
						throw new ArgumentException("" + GuiSkin);
				}
			}
		}

		public static GUIStyle Menu
		{
			get
			{
				switch (GuiSkin)
				{
					case BGGuiSkin.Light:
						return BGStyleLight.Menu;
					case BGGuiSkin.Dark:
						return BGStyleDark.Menu;
					default:
						throw new ArgumentException("" + GuiSkin);
				}
			}
		}

		/// <summary>
		/// RemoveNullable and RemoveNullableLB follow the LB pair pattern.
		/// </summary>
		public static GUIStyle RemoveNullable
		{
			get
			{
				switch (GuiSkin)
				{
					case BGGuiSkin.Light:
						return BGStyleLight.RemoveNullable;
					case BGGuiSkin.Dark:
						return BGStyleDark.RemoveNullable;
					default:
						throw new ArgumentException("" + GuiSkin);
				}
			}
		}

		public static GUIStyle RemoveNullableLB
		{
			get
			{
				switch (GuiSkin)
				{
					case BGGuiSkin.Light:
						return BGStyleLight.RemoveNullableLB;
					case BGGuiSkin.Dark:
						return BGStyleDark.RemoveNullableLB;
					default:
						throw new ArgumentException("" + GuiSkin);
				}
			}
		}

		/// <summary>
		/// NotValidOnly and NotValidOnlyOn are two styles. The caller supplies the on or off state
		/// by choosing which getter to read.
		/// </summary>
		public static GUIStyle NotValidOnly
		{
			get
			{
				switch (GuiSkin)
				{
					case BGGuiSkin.Light:
						return BGStyleLight.NotValidOnly;
					case BGGuiSkin.Dark:
						return BGStyleDark.NotValidOnly;
					default:
						throw new ArgumentException("" + GuiSkin);
				}
			}
		}

		public static GUIStyle NotValidOnlyOn
		{
			get
			{
				switch (GuiSkin)
				{
					case BGGuiSkin.Light:
						return BGStyleLight.NotValidOnlyOn;
					case BGGuiSkin.Dark:
						return BGStyleDark.NotValidOnlyOn;
					default:
						throw new ArgumentException("" + GuiSkin);
				}
			}
		}

		/// <summary>
		/// Filter and FilterOn work like NotValidOnly and NotValidOnlyOn: this class picks the
		/// skin, and the caller picks the state.
		/// </summary>
		public static GUIStyle Filter
		{
			get
			{
				switch (GuiSkin)
				{
					case BGGuiSkin.Light:
						return BGStyleLight.Filter;
					case BGGuiSkin.Dark:
						return BGStyleDark.Filter;
					default:
						throw new ArgumentException("" + GuiSkin);
				}
			}
		}

		public static GUIStyle FilterOn
		{
			get
			{
				switch (GuiSkin)
				{
					case BGGuiSkin.Light:
						return BGStyleLight.FilterOn;
					case BGGuiSkin.Dark:
						return BGStyleDark.FilterOn;
					default:
						throw new ArgumentException("" + GuiSkin);
				}
			}
		}

		public static GUIStyle SettingsRed
		{
			get
			{
				switch (GuiSkin)
				{
					case BGGuiSkin.Light:
						return BGStyleLight.SettingsRed;
					case BGGuiSkin.Dark:
						return BGStyleDark.SettingsRed;
					default:
						throw new ArgumentException("" + GuiSkin);
				}
			}
		}

		/// <summary>
		/// Down and Up are separate from ButtonMoveDown and ButtonMoveUp, which map to other
		/// members of the skin classes.
		/// </summary>
		public static GUIStyle Down
		{
			get
			{
				switch (GuiSkin)
				{
					case BGGuiSkin.Light:
						return BGStyleLight.Down;
					case BGGuiSkin.Dark:
						return BGStyleDark.Down;
					default:
						throw new ArgumentException("" + GuiSkin);
				}
			}
		}

		public static GUIStyle Up
		{
			get
			{
				switch (GuiSkin)
				{
					case BGGuiSkin.Light:
						return BGStyleLight.Up;
					case BGGuiSkin.Dark:
						return BGStyleDark.Up;
					default:
						throw new ArgumentException("" + GuiSkin);
				}
			}
		}

		/// <summary>
		/// WindowTitle resolves like every other getter. An unhandled skin value throws here as
		/// well.
		/// </summary>
		public static GUIStyle WindowTitle
		{
			get
			{
				switch (GuiSkin)
				{
					case BGGuiSkin.Light:
						return BGStyleLight.WindowTitle;
					case BGGuiSkin.Dark:
						return BGStyleDark.WindowTitle;
					default:
						throw new ArgumentException("" + GuiSkin);
				}
			}
		}

		public static GUIStyle Tools
		{
			get
			{
				switch (GuiSkin)
				{
					case BGGuiSkin.Light:
						return BGStyleLight.Tools;
					case BGGuiSkin.Dark:
						return BGStyleDark.Tools;
					default:
						throw new ArgumentException("" + GuiSkin);
				}
			}
		}

		/// <summary>
		/// RedText and ButtonError are two independent styles per skin, both looked up on each
		/// read.
		/// </summary>
		public static GUIStyle RedText
		{
			get
			{
				switch (GuiSkin)
				{
					case BGGuiSkin.Light:
						return BGStyleLight.RedText;
					case BGGuiSkin.Dark:
						return BGStyleDark.RedText;
					default:
						throw new ArgumentException("" + GuiSkin);
				}
			}
		}

		public static GUIStyle ButtonError
		{
			get
			{
				switch (GuiSkin)
				{
					case BGGuiSkin.Light:
						return BGStyleLight.ButtonError;
					case BGGuiSkin.Dark:
						return BGStyleDark.ButtonError;
					default:
						throw new ArgumentException("" + GuiSkin);
				}
			}
		}

		/// <summary>
		/// Background is separate from ButtonBackground, TableBack and TabCompactBack. Similar
		/// names do not share a member.
		/// </summary>
		public static GUIStyle Background
		{
			get
			{
				switch (GuiSkin)
				{
					case BGGuiSkin.Light:
						return BGStyleLight.Background;
					case BGGuiSkin.Dark:
						return BGStyleDark.Background;
					default:
						throw new ArgumentException("" + GuiSkin);
				}
			}
		}

		/// <summary>
		/// ButtonMoveUp and ButtonMoveDown are a pair of independent lookups.
		/// </summary>
		public static GUIStyle ButtonMoveUp
		{
			get
			{
				switch (GuiSkin)
				{
					case BGGuiSkin.Light:
						return BGStyleLight.ButtonMoveUp;
					case BGGuiSkin.Dark:
						return BGStyleDark.ButtonMoveUp;
					default:
						throw new ArgumentException("" + GuiSkin);
				}
			}
		}

		public static GUIStyle ButtonMoveDown
		{
			get
			{
				switch (GuiSkin)
				{
					case BGGuiSkin.Light:
						return BGStyleLight.ButtonMoveDown;
					case BGGuiSkin.Dark:
						return BGStyleDark.ButtonMoveDown;
					default:
						throw new ArgumentException("" + GuiSkin);
				}
			}
		}

		/// <summary>
		/// ButtonDeselect, ButtonCopy and ButtonReload each map to their own member in both skin
		/// classes.
		/// </summary>
		public static GUIStyle ButtonDeselect
		{
			get
			{
				switch (GuiSkin)
				{
					case BGGuiSkin.Light:
						return BGStyleLight.ButtonDeselect;
					case BGGuiSkin.Dark:
						return BGStyleDark.ButtonDeselect;
					default:
						throw new ArgumentException("" + GuiSkin);
				}
			}
		}

		public static GUIStyle ButtonCopy
		{
			get
			{
				switch (GuiSkin)
				{
					case BGGuiSkin.Light:
						return BGStyleLight.ButtonCopy;
					case BGGuiSkin.Dark:
						return BGStyleDark.ButtonCopy;
					default:
						throw new ArgumentException("" + GuiSkin);
				}
			}
		}

		public static GUIStyle ButtonReload
		{
			get
			{
				switch (GuiSkin)
				{
					case BGGuiSkin.Light:
						return BGStyleLight.ButtonReload;
					case BGGuiSkin.Dark:
						return BGStyleDark.ButtonReload;
					default:
						throw new ArgumentException("" + GuiSkin);
				}
			}
		}

		/// <summary>
		/// ButtonClearFilter and ButtonClearFilterActive are two styles. The caller decides which
		/// one reflects the current filter state.
		/// </summary>
		public static GUIStyle ButtonClearFilter
		{
			get
			{
				switch (GuiSkin)
				{
					case BGGuiSkin.Light:
						return BGStyleLight.ButtonClearFilter;
					case BGGuiSkin.Dark:
						return BGStyleDark.ButtonClearFilter;
					default:
						throw new ArgumentException("" + GuiSkin);
				}
			}
		}

		public static GUIStyle ButtonClearFilterActive
		{
			get
			{
				switch (GuiSkin)
				{
					case BGGuiSkin.Light:
						return BGStyleLight.ButtonClearFilterActive;
					case BGGuiSkin.Dark:
						return BGStyleDark.ButtonClearFilterActive;
					default:
						throw new ArgumentException("" + GuiSkin);
				}
			}
		}

		/// <summary>
		/// CellMergeEqual and ButtonMergeApply resolve through the same switch on GuiSkin as every
		/// other property.
		/// </summary>
		public static GUIStyle CellMergeEqual
		{
			get
			{
				switch (GuiSkin)
				{
					case BGGuiSkin.Light:
						return BGStyleLight.CellMergeEqual;
					case BGGuiSkin.Dark:
						return BGStyleDark.CellMergeEqual;
					default:
						throw new ArgumentException("" + GuiSkin);
				}
			}
		}

		public static GUIStyle ButtonMergeApply
		{
			get
			{
				switch (GuiSkin)
				{
					case BGGuiSkin.Light:
						return BGStyleLight.ButtonMergeApply;
					case BGGuiSkin.Dark:
						return BGStyleDark.ButtonMergeApply;
					default:
						throw new ArgumentException("" + GuiSkin);
				}
			}
		}

		/// <summary>
		/// Pin and PinPressed are separate styles. Reading one does not affect the other.
		/// </summary>
		public static GUIStyle Pin
		{
			get
			{
				switch (GuiSkin)
				{
					case BGGuiSkin.Light:
						return BGStyleLight.Pin;
					case BGGuiSkin.Dark:
						return BGStyleDark.Pin;
					default:
						throw new ArgumentException("" + GuiSkin);
				}
			}
		}

		public static GUIStyle PinPressed
		{
			get
			{
				switch (GuiSkin)
				{
					case BGGuiSkin.Light:
						return BGStyleLight.PinPressed;
					case BGGuiSkin.Dark:
						return BGStyleDark.PinPressed;
					default:
						throw new ArgumentException("" + GuiSkin);
				}
			}
		}

		/// <summary>
		/// DeltaMode uses the same dispatch, with no state of its own in this class.
		/// </summary>
		public static GUIStyle DeltaMode
		{
			get
			{
				switch (GuiSkin)
				{
					case BGGuiSkin.Light:
						return BGStyleLight.DeltaMode;
					case BGGuiSkin.Dark:
						return BGStyleDark.DeltaMode;
					default:
						throw new ArgumentException("" + GuiSkin);
				}
			}
		}

		/// <summary>
		/// ButtonRevert maps to the same-named member of the selected skin class.
		/// </summary>
		public static GUIStyle ButtonRevert
		{
			get
			{
				switch (GuiSkin)
				{
					case BGGuiSkin.Light:
						return BGStyleLight.ButtonRevert;
					case BGGuiSkin.Dark:
						return BGStyleDark.ButtonRevert;
					default:
						throw new ArgumentException("" + GuiSkin);
				}
			}
		}

		/// <summary>
		/// Invalid variant of CellButton. It has its own LB partner, and a WithArrow form follows
		/// further down.
		/// </summary>
		public static GUIStyle CellButtonInvalid
		{
			get
			{
				switch (GuiSkin)
				{
					case BGGuiSkin.Light:
						return BGStyleLight.CellButtonInvalid;
					case BGGuiSkin.Dark:
						return BGStyleDark.CellButtonInvalid;
					default:
						throw new ArgumentException("" + GuiSkin);
				}
			}
		}

		/// <summary>
		/// LB partner of CellButtonInvalid.
		/// </summary>
		public static GUIStyle CellButtonInvalidLB
		{
			get
			{
				switch (GuiSkin)
				{
					case BGGuiSkin.Light:
						return BGStyleLight.CellButtonInvalidLB;
					case BGGuiSkin.Dark:
						return BGStyleDark.CellButtonInvalidLB;
					default:
						throw new ArgumentException("" + GuiSkin);
				}
			}
		}

		/// <summary>
		/// BatchWrite resolves like every other getter.
		/// </summary>
		public static GUIStyle BatchWrite
		{
			get
			{
				switch (GuiSkin)
				{
					case BGGuiSkin.Light:
						return BGStyleLight.BatchWrite;
					case BGGuiSkin.Dark:
						return BGStyleDark.BatchWrite;
					default:
						throw new ArgumentException("" + GuiSkin);
				}
			}
		}

		/// <summary>
		/// ButtonBackground and ButtonBackgroundLB follow the LB pair pattern.
		/// </summary>
		public static GUIStyle ButtonBackground
		{
			get
			{
				switch (GuiSkin)
				{
					case BGGuiSkin.Light:
						return BGStyleLight.ButtonBackground;
					case BGGuiSkin.Dark:
						return BGStyleDark.ButtonBackground;
					default:
						throw new ArgumentException("" + GuiSkin);
				}
			}
		}

		public static GUIStyle ButtonBackgroundLB
		{
			get
			{
				switch (GuiSkin)
				{
					case BGGuiSkin.Light:
						return BGStyleLight.ButtonBackgroundLB;
					case BGGuiSkin.Dark:
						return BGStyleDark.ButtonBackgroundLB;
					default:
						throw new ArgumentException("" + GuiSkin);
				}
			}
		}

		/// <summary>
		/// Underscore and Border are two independent lookups per skin.
		/// </summary>
		public static GUIStyle Underscore
		{
			get
			{
				switch (GuiSkin)
				{
					case BGGuiSkin.Light:
						return BGStyleLight.Underscore;
					case BGGuiSkin.Dark:
						return BGStyleDark.Underscore;
					default:
						throw new ArgumentException("" + GuiSkin);
				}
			}
		}

		public static GUIStyle Border
		{
			get
			{
				switch (GuiSkin)
				{
					case BGGuiSkin.Light:
						return BGStyleLight.Border;
					case BGGuiSkin.Dark:
						return BGStyleDark.Border;
					default:
						throw new ArgumentException("" + GuiSkin);
				}
			}
		}

		/// <summary>
		/// CellNoValue and CellNoValueLB are distinct from CellButtonNoValue and its LB partner.
		/// Similar names map to different skin members.
		/// </summary>
		public static GUIStyle CellNoValue
		{
			get
			{
				switch (GuiSkin)
				{
					case BGGuiSkin.Light:
						return BGStyleLight.CellNoValue;
					case BGGuiSkin.Dark:
						return BGStyleDark.CellNoValue;
					default:
						throw new ArgumentException("" + GuiSkin);
				}
			}
		}

		public static GUIStyle CellNoValueLB
		{
			get
			{
				switch (GuiSkin)
				{
					case BGGuiSkin.Light:
						return BGStyleLight.CellNoValueLB;
					case BGGuiSkin.Dark:
						return BGStyleDark.CellNoValueLB;
					default:
						throw new ArgumentException("" + GuiSkin);
				}
			}
		}

		/// <summary>
		/// CopyEnabled and CopyDisabled are two styles. The caller picks one by state, and this
		/// getter picks only the skin.
		/// </summary>
		public static GUIStyle CopyEnabled
		{
			get
			{
				switch (GuiSkin)
				{
					case BGGuiSkin.Light:
						return BGStyleLight.CopyEnabled;
					case BGGuiSkin.Dark:
						return BGStyleDark.CopyEnabled;
					default:
						throw new ArgumentException("" + GuiSkin);
				}
			}
		}

		public static GUIStyle CopyDisabled
		{
			get
			{
				switch (GuiSkin)
				{
					case BGGuiSkin.Light:
						return BGStyleLight.CopyDisabled;
					case BGGuiSkin.Dark:
						return BGStyleDark.CopyDisabled;
					default:
						throw new ArgumentException("" + GuiSkin);
				}
			}
		}

		/// <summary>
		/// CopyIndicator, PasteIndicator and CutIndicator each map to their own skin member.
		/// CopyIndicator2 and PasteIndicator2 below are further separate members, not computed from
		/// these.
		/// </summary>
		public static GUIStyle CopyIndicator
		{
			get
			{
				switch (GuiSkin)
				{
					case BGGuiSkin.Light:
						return BGStyleLight.CopyIndicator;
					case BGGuiSkin.Dark:
						return BGStyleDark.CopyIndicator;
					default:
						throw new ArgumentException("" + GuiSkin);
				}
			}
		}

		public static GUIStyle PasteIndicator
		{
			get
			{
				switch (GuiSkin)
				{
					case BGGuiSkin.Light:
						return BGStyleLight.PasteIndicator;
					case BGGuiSkin.Dark:
						return BGStyleDark.PasteIndicator;
					default:
						throw new ArgumentException("" + GuiSkin);
				}
			}
		}

		public static GUIStyle CutIndicator
		{
			get
			{
				switch (GuiSkin)
				{
					case BGGuiSkin.Light:
						return BGStyleLight.CutIndicator;
					case BGGuiSkin.Dark:
						return BGStyleDark.CutIndicator;
					default:
						throw new ArgumentException("" + GuiSkin);
				}
			}
		}

		/// <summary>
		/// CopyIndicator2 is its own member in both skin classes, not an alias of CopyIndicator.
		/// </summary>
		public static GUIStyle CopyIndicator2
		{
			get
			{
				switch (GuiSkin)
				{
					case BGGuiSkin.Light:
						return BGStyleLight.CopyIndicator2;
					case BGGuiSkin.Dark:
						return BGStyleDark.CopyIndicator2;
					default:
						throw new ArgumentException("" + GuiSkin);
				}
			}
		}

		/// <summary>
		/// PasteIndicator2 is its own member in both skin classes, not an alias of PasteIndicator.
		/// </summary>
		public static GUIStyle PasteIndicator2
		{
			get
			{
				switch (GuiSkin)
				{
					case BGGuiSkin.Light:
						return BGStyleLight.PasteIndicator2;
					case BGGuiSkin.Dark:
						return BGStyleDark.PasteIndicator2;
					default:
						throw new ArgumentException("" + GuiSkin);
				}
			}
		}

		/// <summary>
		/// TransparentBox uses the same two-branch dispatch as the rest.
		/// </summary>
		public static GUIStyle TransparentBox
		{
			get
			{
				switch (GuiSkin)
				{
					case BGGuiSkin.Light:
						return BGStyleLight.TransparentBox;
					case BGGuiSkin.Dark:
						return BGStyleDark.TransparentBox;
					default:
						throw new ArgumentException("" + GuiSkin);
				}
			}
		}

		/// <summary>
		/// First of eight ButtonProtection getters: plain, Add, Remove and Clear, each with On and
		/// Off forms. All eight are separate lookups, and the caller chooses the form.
		/// </summary>
		public static GUIStyle ButtonProtectionOn
		{
			get
			{
				switch (GuiSkin)
				{
					case BGGuiSkin.Light:
						return BGStyleLight.ButtonProtectionOn;
					case BGGuiSkin.Dark:
						return BGStyleDark.ButtonProtectionOn;
					default:
						throw new ArgumentException("" + GuiSkin);
				}
			}
		}

		public static GUIStyle ButtonProtectionOff
		{
			get
			{
				switch (GuiSkin)
				{
					case BGGuiSkin.Light:
						return BGStyleLight.ButtonProtectionOff;
					case BGGuiSkin.Dark:
						return BGStyleDark.ButtonProtectionOff;
					default:
						throw new ArgumentException("" + GuiSkin);
				}
			}
		}

		/// <summary>
		/// Add variants of ButtonProtection: ButtonProtectionAddOn and ButtonProtectionAddOff map
		/// to separate skin members.
		/// </summary>
		public static GUIStyle ButtonProtectionAddOn
		{
			get
			{
				switch (GuiSkin)
				{
					case BGGuiSkin.Light:
						return BGStyleLight.ButtonProtectionAddOn;
					case BGGuiSkin.Dark:
						return BGStyleDark.ButtonProtectionAddOn;
					default:
						throw new ArgumentException("" + GuiSkin);
				}
			}
		}

		public static GUIStyle ButtonProtectionAddOff
		{
			get
			{
				switch (GuiSkin)
				{
					case BGGuiSkin.Light:
						return BGStyleLight.ButtonProtectionAddOff;
					case BGGuiSkin.Dark:
						return BGStyleDark.ButtonProtectionAddOff;
					default:
						throw new ArgumentException("" + GuiSkin);
				}
			}
		}

		/// <summary>
		/// Remove variants of ButtonProtection, resolved like the others.
		/// </summary>
		public static GUIStyle ButtonProtectionRemoveOn
		{
			get
			{
				switch (GuiSkin)
				{
					case BGGuiSkin.Light:
						return BGStyleLight.ButtonProtectionRemoveOn;
					case BGGuiSkin.Dark:
						return BGStyleDark.ButtonProtectionRemoveOn;
					default:
						throw new ArgumentException("" + GuiSkin);
				}
			}
		}

		public static GUIStyle ButtonProtectionRemoveOff
		{
			get
			{
				switch (GuiSkin)
				{
					case BGGuiSkin.Light:
						return BGStyleLight.ButtonProtectionRemoveOff;
					case BGGuiSkin.Dark:
						return BGStyleDark.ButtonProtectionRemoveOff;
					default:
						throw new ArgumentException("" + GuiSkin);
				}
			}
		}

		/// <summary>
		/// Clear variants of ButtonProtection, the last of the eight.
		/// </summary>
		public static GUIStyle ButtonProtectionClearOn
		{
			get
			{
				switch (GuiSkin)
				{
					case BGGuiSkin.Light:
						return BGStyleLight.ButtonProtectionClearOn;
					case BGGuiSkin.Dark:
						return BGStyleDark.ButtonProtectionClearOn;
					default:
						throw new ArgumentException("" + GuiSkin);
				}
			}
		}

		public static GUIStyle ButtonProtectionClearOff
		{
			get
			{
				switch (GuiSkin)
				{
					case BGGuiSkin.Light:
						return BGStyleLight.ButtonProtectionClearOff;
					case BGGuiSkin.Dark:
						return BGStyleDark.ButtonProtectionClearOff;
					default:
						throw new ArgumentException("" + GuiSkin);
				}
			}
		}

		/// <summary>
		/// CellButtonWithArrow has its own LB partner and Invalid variants. The four names map to
		/// four members per skin.
		/// </summary>
		public static GUIStyle CellButtonWithArrow
		{
			get
			{
				switch (GuiSkin)
				{
					case BGGuiSkin.Light:
						return BGStyleLight.CellButtonWithArrow;
					case BGGuiSkin.Dark:
						return BGStyleDark.CellButtonWithArrow;
					default:
						throw new ArgumentException("" + GuiSkin);
				}
			}
		}

		public static GUIStyle CellButtonWithArrowLB
		{
			get
			{
				switch (GuiSkin)
				{
					case BGGuiSkin.Light:
						return BGStyleLight.CellButtonWithArrowLB;
					case BGGuiSkin.Dark:
						return BGStyleDark.CellButtonWithArrowLB;
					default:
						throw new ArgumentException("" + GuiSkin);
				}
			}
		}

		/// <summary>
		/// Invalid variant of CellButtonWithArrow. It is separate from CellButtonInvalid.
		/// </summary>
		public static GUIStyle CellButtonWithArrowInvalid
		{
			get
			{
				switch (GuiSkin)
				{
					case BGGuiSkin.Light:
						return BGStyleLight.CellButtonWithArrowInvalid;
					case BGGuiSkin.Dark:
						return BGStyleDark.CellButtonWithArrowInvalid;
					default:
						throw new ArgumentException("" + GuiSkin);
				}
			}
		}

		/// <summary>
		/// LB partner of CellButtonWithArrowInvalid, the last of the four WithArrow getters.
		/// </summary>
		public static GUIStyle CellButtonWithArrowInvalidLB
		{
			get
			{
				switch (GuiSkin)
				{
					case BGGuiSkin.Light:
						return BGStyleLight.CellButtonWithArrowInvalidLB;
					case BGGuiSkin.Dark:
						return BGStyleDark.CellButtonWithArrowInvalidLB;
					default:
						throw new ArgumentException("" + GuiSkin);
				}
			}
		}

		/// <summary>
		/// ButtonBack, ButtonFoldIn and ButtonFoldOut are independent lookups. Fold in and fold out
		/// are chosen by the caller.
		/// </summary>
		public static GUIStyle ButtonBack
		{
			get
			{
				switch (GuiSkin)
				{
					case BGGuiSkin.Light:
						return BGStyleLight.ButtonBack;
					case BGGuiSkin.Dark:
						return BGStyleDark.ButtonBack;
					default:
						throw new ArgumentException("" + GuiSkin);
				}
			}
		}

		public static GUIStyle ButtonFoldIn
		{
			get
			{
				switch (GuiSkin)
				{
					case BGGuiSkin.Light:
						return BGStyleLight.ButtonFoldIn;
					case BGGuiSkin.Dark:
						return BGStyleDark.ButtonFoldIn;
					default:
						throw new ArgumentException("" + GuiSkin);
				}
			}
		}

		public static GUIStyle ButtonFoldOut
		{
			get
			{
				switch (GuiSkin)
				{
					case BGGuiSkin.Light:
						return BGStyleLight.ButtonFoldOut;
					case BGGuiSkin.Dark:
						return BGStyleDark.ButtonFoldOut;
					default:
						throw new ArgumentException("" + GuiSkin);
				}
			}
		}

		/// <summary>
		/// CellEntityId has no LB partner in this class.
		/// </summary>
		public static GUIStyle CellEntityId
		{
			get
			{
				switch (GuiSkin)
				{
					case BGGuiSkin.Light:
						return BGStyleLight.CellEntityId;
					case BGGuiSkin.Dark:
						return BGStyleDark.CellEntityId;
					default:
						throw new ArgumentException("" + GuiSkin);
				}
			}
		}

		/// <summary>
		/// ButtonGraphExpand and ButtonGraphCollapse form a pair resolved separately on each read.
		/// </summary>
		public static GUIStyle ButtonGraphExpand
		{
			get
			{
				switch (GuiSkin)
				{
					case BGGuiSkin.Light:
						return BGStyleLight.ButtonGraphExpand;
					case BGGuiSkin.Dark:
						return BGStyleDark.ButtonGraphExpand;
					default:
						throw new ArgumentException("" + GuiSkin);
				}
			}
		}

		public static GUIStyle ButtonGraphCollapse
		{
			get
			{
				switch (GuiSkin)
				{
					case BGGuiSkin.Light:
						return BGStyleLight.ButtonGraphCollapse;
					case BGGuiSkin.Dark:
						return BGStyleDark.ButtonGraphCollapse;
					default:
						throw new ArgumentException("" + GuiSkin);
				}
			}
		}

		/// <summary>
		/// TabCompact, TabCompactBack and TabCompactActive are three separate members per skin.
		/// Which one to draw is up to the caller.
		/// </summary>
		public static GUIStyle TabCompact
		{
			get
			{
				switch (GuiSkin)
				{
					case BGGuiSkin.Light:
						return BGStyleLight.TabCompact;
					case BGGuiSkin.Dark:
						return BGStyleDark.TabCompact;
					default:
						throw new ArgumentException("" + GuiSkin);
				}
			}
		}

		public static GUIStyle TabCompactBack
		{
			get
			{
				switch (GuiSkin)
				{
					case BGGuiSkin.Light:
						return BGStyleLight.TabCompactBack;
					case BGGuiSkin.Dark:
						return BGStyleDark.TabCompactBack;
					default:
						throw new ArgumentException("" + GuiSkin);
				}
			}
		}

		public static GUIStyle TabCompactActive
		{
			get
			{
				switch (GuiSkin)
				{
					case BGGuiSkin.Light:
						return BGStyleLight.TabCompactActive;
					case BGGuiSkin.Dark:
						return BGStyleDark.TabCompactActive;
					default:
						throw new ArgumentException("" + GuiSkin);
				}
			}
		}

		/// <summary>
		/// NavBack, NavForward and NavMore close the class. They use the same dispatch, and an
		/// unhandled GuiSkin value throws ArgumentException here too.
		/// </summary>
		public static GUIStyle NavBack
		{
			get
			{
				switch (GuiSkin)
				{
					case BGGuiSkin.Light:
						return BGStyleLight.NavBack;
					case BGGuiSkin.Dark:
						return BGStyleDark.NavBack;
					default:
						throw new ArgumentException("" + GuiSkin);
				}
			}
		}

		public static GUIStyle NavForward
		{
			get
			{
				switch (GuiSkin)
				{
					case BGGuiSkin.Light:
						return BGStyleLight.NavForward;
					case BGGuiSkin.Dark:
						return BGStyleDark.NavForward;
					default:
						throw new ArgumentException("" + GuiSkin);
				}
			}
		}

		public static GUIStyle NavMore
		{
			get
			{
				switch (GuiSkin)
				{
					case BGGuiSkin.Light:
						return BGStyleLight.NavMore;
					case BGGuiSkin.Dark:
						return BGStyleDark.NavMore;
					default:
						throw new ArgumentException("" + GuiSkin);
				}
			}
		}

	}
}
