/*
 * Builds and caches the editor's GUIStyle objects. The first group copies the look of built-in
 * controls (label, text field, toggle, text area, help box, mini popup, mini buttons) with dark
 * text. The second group defines table cells, headers, tabs, panes and mostly 22-pixel icon
 * buttons drawn over textures from BGBinaryResources. Each public property passes its private
 * static field and a construction lambda to Get, which builds the style on first read and returns
 * that same instance afterwards. Get builds a new one when the cached style's normal background
 * reads as null, unless the property passed noTexture. Every instance is shared by all callers, so
 * editing a returned style changes it for everyone.
 */
using System;
using BansheeGz.BGDatabase;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>
    /// Holds only static members, so callers use it through the type and never need an instance.
    /// </summary>
    public class BGStyleLight
    {
        #region Override styles

        /// <summary>
        /// Backing cache for Editor_label; it stays null until the first read and is replaced
        /// whenever Get's rebuild check passes.
        /// </summary>
        private static GUIStyle editorLabel;

        /// <summary>
        /// Plain label look. Text is opaque black in normal, hover, active, onNormal and onHover,
        /// but has alpha of about 0.02 in focused, onActive and onFocused, so it is nearly
        /// invisible in those states. The font comes from a fresh copy of GUI.skin.label. Unity
        /// allows GUI.skin to be read only inside OnGUI, so the first read of this property must
        /// happen during GUI drawing. Padding (2,2,1,2) uses RectOffset's left, right, top, bottom
        /// order: 2 px at each side, 1 px on top and 2 px below.
        /// </summary>
        public static GUIStyle Editor_label => Get(ref editorLabel, () => new GUIStyle
        {
            border = new RectOffset(0, 0, 0, 0),
            padding = new RectOffset(2, 2, 1, 2),
            margin = new RectOffset(4, 4, 2, 2),
            overflow = new RectOffset(0, 0, 0, 0),
            font = new GUIStyle(GUI.skin.label).font,
            clipping = TextClipping.Clip,
            richText = false,
            active = new GUIStyleState
            {
                textColor = new Color(0.0f, 0.0f, 0.0f, 1f)
            },
            focused = new GUIStyleState
            {
                textColor = new Color(0.0f, 0.0f, 0.0f, 0.0196078438f)
            },
            hover = new GUIStyleState
            {
                textColor = new Color(0.0f, 0.0f, 0.0f, 1f)
            },
            normal = new GUIStyleState
            {
                textColor = new Color(0.0f, 0.0f, 0.0f, 1f)
            },
            onActive = new GUIStyleState
            {
                textColor = new Color(0.0f, 0.0f, 0.0f, 0.0196078438f)
            },
            onFocused = new GUIStyleState
            {
                textColor = new Color(0.0f, 0.0f, 0.0f, 0.0196078438f)
            },
            onHover = new GUIStyleState
            {
                textColor = new Color(0.0f, 0.0f, 0.0f, 1f)
            },
            onNormal = new GUIStyleState
            {
                textColor = new Color(0.0f, 0.0f, 0.0f, 1f)
            }
        });

        /// <summary>
        /// Backing cache for Editor_textField. Its normal state carries a texture, so Get builds it
        /// again if that texture later reads as null.
        /// </summary>
        private static GUIStyle editorTextField;

        /// <summary>
        /// Text field look with opaque black text in every state. Normal and focused states draw
        /// their own textures. Border (3,3,3,3) keeps a 3-pixel frame of each texture unscaled
        /// while the middle stretches to the field's size. ImagePosition.TextOnly leaves any image
        /// in the GUIContent undrawn. No font is set, so Unity falls back to the current skin's
        /// font when drawing, and building the style needs no GUI.skin access.
        /// </summary>
        public static GUIStyle Editor_textField => Get(ref editorTextField, () => new GUIStyle
        {
            border = new RectOffset(3, 3, 3, 3),
            padding = new RectOffset(3, 3, 1, 2),
            margin = new RectOffset(4, 4, 2, 2),
            overflow = new RectOffset(0, 0, 0, 0),
            clipping = TextClipping.Clip,
            imagePosition = ImagePosition.TextOnly,
            richText = false,
            active = new GUIStyleState
            {
                textColor = new Color(0.0f, 0.0f, 0.0f, 1f)
            },
            focused = new GUIStyleState
            {
                textColor = new Color(0.0f, 0.0f, 0.0f, 1f),
                background = BGBinaryResources.EditorTextFieldFocused.Texture
            },
            hover = new GUIStyleState
            {
                textColor = new Color(0.0f, 0.0f, 0.0f, 1f)
            },
            normal = new GUIStyleState
            {
                textColor = new Color(0.0f, 0.0f, 0.0f, 1f),
                background = BGBinaryResources.EditorTextFieldNormal.Texture
            },
            onActive = new GUIStyleState
            {
                textColor = new Color(0.0f, 0.0f, 0.0f, 1f)
            },
            onFocused = new GUIStyleState
            {
                textColor = new Color(0.0f, 0.0f, 0.0f, 1f)
            },
            onHover = new GUIStyleState
            {
                textColor = new Color(0.0f, 0.0f, 0.0f, 1f)
            },
            onNormal = new GUIStyleState
            {
                textColor = new Color(0.0f, 0.0f, 0.0f, 1f)
            }
        });

        /// <summary>
        /// Backing cache for Editor_toggle. It is kept apart from editorToggle2, so the two toggle
        /// properties never share one instance.
        /// </summary>
        private static GUIStyle editorToggle;

        /// <summary>
        /// Checkbox toggle look. Border (15,0,13,0) keeps the left 15 px and top 13 px of each
        /// texture unscaled, and padding left 15 starts the label text past that box. Overflow
        /// (0,0,-2,2) moves only the drawn background 2 px down: for a control rect from y 10 to y
        /// 26, the image covers y 12 to y 28 while the text keeps its place. Normal, active,
        /// focused and their three on states each get their own texture; hover and onHover have
        /// none.
        /// </summary>
        public static GUIStyle Editor_toggle => Get(ref editorToggle, () => new GUIStyle
        {
            border = new RectOffset(15, 0, 13, 0),
            padding = new RectOffset(15, 3, 1, 2),
            margin = new RectOffset(4, 4, 2, 2),
            overflow = new RectOffset(0, 0, -2, 2),
            clipping = TextClipping.Clip,
            richText = false,
            active = new GUIStyleState
            {
                textColor = new Color(0.0f, 0.0f, 0.0f, 1f),
                background = BGBinaryResources.EditorToggleActive.Texture
            },
            focused = new GUIStyleState
            {
                textColor = new Color(0.0f, 0.0f, 0.0f, 1f),
                background = BGBinaryResources.EditorToggleFocused.Texture
            },
            hover = new GUIStyleState
            {
                textColor = new Color(0.0f, 0.0f, 0.0f, 1f)
            },
            normal = new GUIStyleState
            {
                textColor = new Color(0.0f, 0.0f, 0.0f, 1f),
                background = BGBinaryResources.EditorToggleNormal.Texture
            },
            onActive = new GUIStyleState
            {
                textColor = new Color(0.0f, 0.0f, 0.0f, 1f),
                background = BGBinaryResources.EditorToggleOnActive.Texture
            },
            onFocused = new GUIStyleState
            {
                textColor = new Color(0.0f, 0.0f, 0.0f, 1f),
                background = BGBinaryResources.EditorToggleOnFocused.Texture
            },
            onHover = new GUIStyleState
            {
                textColor = new Color(0.0f, 0.0f, 0.0f, 1f)
            },
            onNormal = new GUIStyleState
            {
                textColor = new Color(0.0f, 0.0f, 0.0f, 1f),
                background = BGBinaryResources.EditorToggleOnNormal.Texture
            }
        });

        /// <summary>
        /// Backing cache for Editor_textArea.
        /// </summary>
        private static GUIStyle editorTextArea;

        /// <summary>
        /// Multi-line text look. It shares Editor_textField's border, padding and margin, and turns
        /// on wordWrap so long text breaks at the control's width instead of running past it on one
        /// line. Text that still goes past the rect is cut by TextClipping.Clip. Normal and focused
        /// states use their own text area textures, and text is opaque black throughout.
        /// </summary>
        public static GUIStyle Editor_textArea => Get(ref editorTextArea, () => new GUIStyle
        {
            border = new RectOffset(3, 3, 3, 3),
            padding = new RectOffset(3, 3, 1, 2),
            margin = new RectOffset(4, 4, 2, 2),
            overflow = new RectOffset(0, 0, 0, 0),
            clipping = TextClipping.Clip,
            wordWrap = true,
            richText = false,
            active = new GUIStyleState
            {
                textColor = new Color(0.0f, 0.0f, 0.0f, 1f)
            },
            focused = new GUIStyleState
            {
                textColor = new Color(0.0f, 0.0f, 0.0f, 1f),
                background = BGBinaryResources.EditorTextAreaFocused.Texture
            },
            hover = new GUIStyleState
            {
                textColor = new Color(0.0f, 0.0f, 0.0f, 1f)
            },
            normal = new GUIStyleState
            {
                textColor = new Color(0.0f, 0.0f, 0.0f, 1f),
                background = BGBinaryResources.EditorTextAreaNormal.Texture
            },
            onActive = new GUIStyleState
            {
                textColor = new Color(0.0f, 0.0f, 0.0f, 1f)
            },
            onFocused = new GUIStyleState
            {
                textColor = new Color(0.0f, 0.0f, 0.0f, 1f)
            },
            onHover = new GUIStyleState
            {
                textColor = new Color(0.0f, 0.0f, 0.0f, 1f)
            },
            onNormal = new GUIStyleState
            {
                textColor = new Color(0.0f, 0.0f, 0.0f, 1f)
            }
        });

        /// <summary>
        /// Backing cache for Editor_HelpBox.
        /// </summary>
        private static GUIStyle editorHelpBox;

        /// <summary>
        /// Help box look with word wrap. The font is copied from GUI.skin.box, so the first read
        /// must come from inside OnGUI. Normal text has alpha of about 0.82, a little lighter than
        /// the opaque black of the other states. Normal and onNormal each draw their own texture.
        /// Margin (4,4,4,4) keeps 4 px clear on every side in GUILayout, which is wider than the 2
        /// px vertical margin of the other controls in this group.
        /// </summary>
        public static GUIStyle Editor_HelpBox => Get(ref editorHelpBox, () => new GUIStyle
        {
            border = new RectOffset(4, 4, 4, 4),
            padding = new RectOffset(4, 4, 3, 3),
            margin = new RectOffset(4, 4, 4, 4),
            overflow = new RectOffset(0, 0, 0, 0),
            font = new GUIStyle(GUI.skin.box).font,
            clipping = TextClipping.Clip,
            wordWrap = true,
            richText = false,
            active = new GUIStyleState
            {
                textColor = new Color(0.0f, 0.0f, 0.0f, 1f)
            },
            focused = new GUIStyleState
            {
                textColor = new Color(0.0f, 0.0f, 0.0f, 1f)
            },
            hover = new GUIStyleState
            {
                textColor = new Color(0.0f, 0.0f, 0.0f, 1f)
            },
            normal = new GUIStyleState
            {
                textColor = new Color(0.0f, 0.0f, 0.0f, 0.8193277f),
                background = BGBinaryResources.EditorHelpBoxNormal.Texture
            },
            onActive = new GUIStyleState
            {
                textColor = new Color(0.0f, 0.0f, 0.0f, 1f)
            },
            onFocused = new GUIStyleState
            {
                textColor = new Color(0.0f, 0.0f, 0.0f, 1f)
            },
            onHover = new GUIStyleState
            {
                textColor = new Color(0.0f, 0.0f, 0.0f, 1f)
            },
            onNormal = new GUIStyleState
            {
                textColor = new Color(0.0f, 0.0f, 0.0f, 1f),
                background = BGBinaryResources.EditorHelpBoxOnNormal.Texture
            }
        });

        /// <summary>
        /// Second toggle cache. It backs Editor_Toggle, not Editor_toggle.
        /// </summary>
        private static GUIStyle editorToggle2;

        /// <summary>
        /// Built from the same values and the same six textures as Editor_toggle but cached in its
        /// own field, so the two properties return different GUIStyle objects. Changing one at
        /// runtime, for example its padding, leaves the other unchanged. As with every textured
        /// style here, Get checks only the normal texture when it decides whether to build again.
        /// </summary>
        public static GUIStyle Editor_Toggle => Get(ref editorToggle2, () => new GUIStyle
        {
            border = new RectOffset(15, 0, 13, 0),
            padding = new RectOffset(15, 3, 1, 2),
            margin = new RectOffset(4, 4, 2, 2),
            overflow = new RectOffset(0, 0, -2, 2),
            clipping = TextClipping.Clip,
            richText = false,
            active = new GUIStyleState
            {
                textColor = new Color(0.0f, 0.0f, 0.0f, 1f),
                background = BGBinaryResources.EditorToggleActive.Texture
            },
            focused = new GUIStyleState
            {
                textColor = new Color(0.0f, 0.0f, 0.0f, 1f),
                background = BGBinaryResources.EditorToggleFocused.Texture
            },
            hover = new GUIStyleState
            {
                textColor = new Color(0.0f, 0.0f, 0.0f, 1f)
            },
            normal = new GUIStyleState
            {
                textColor = new Color(0.0f, 0.0f, 0.0f, 1f),
                background = BGBinaryResources.EditorToggleNormal.Texture
            },
            onActive = new GUIStyleState
            {
                textColor = new Color(0.0f, 0.0f, 0.0f, 1f),
                background = BGBinaryResources.EditorToggleOnActive.Texture
            },
            onFocused = new GUIStyleState
            {
                textColor = new Color(0.0f, 0.0f, 0.0f, 1f),
                background = BGBinaryResources.EditorToggleOnFocused.Texture
            },
            onHover = new GUIStyleState
            {
                textColor = new Color(0.0f, 0.0f, 0.0f, 1f)
            },
            onNormal = new GUIStyleState
            {
                textColor = new Color(0.0f, 0.0f, 0.0f, 1f),
                background = BGBinaryResources.EditorToggleOnNormal.Texture
            }
        });

        /// <summary>
        /// Backing cache for Editor_MiniPopup.
        /// </summary>
        private static GUIStyle editorMiniPopup;

        /// <summary>
        /// Compact popup look. fixedHeight 15 makes GUILayout give it exactly 15 px of height
        /// whatever its content. Border (6,14,0,0) keeps the left 6 px and right 14 px of the
        /// texture unscaled while the middle stretches. Padding right 12 ends the text 12 px before
        /// the right edge. Text is black in the off states but 0.9 or 1.0 grey per channel in the
        /// on states, which draw no texture of their own. The font comes from GUI.skin.button, so
        /// the first read must be inside OnGUI.
        /// </summary>
        public static GUIStyle Editor_MiniPopup => Get(ref editorMiniPopup, () => new GUIStyle
        {
            border = new RectOffset(6, 14, 0, 0),
            padding = new RectOffset(6, 12, 2, 2),
            margin = new RectOffset(4, 4, 2, 2),
            overflow = new RectOffset(0, 0, 0, 1),
            font = new GUIStyle(GUI.skin.button).font,
            clipping = TextClipping.Clip,
            alignment = TextAnchor.MiddleLeft,
            richText = false,
            fixedHeight = 15f,
            active = new GUIStyleState
            {
                textColor = new Color(0.0f, 0.0f, 0.0f, 1f),
                background = BGBinaryResources.EditorMiniPopupActive.Texture
            },
            focused = new GUIStyleState
            {
                textColor = new Color(0.0f, 0.0f, 0.0f, 1f),
                background = BGBinaryResources.EditorMiniPopupFocused.Texture
            },
            hover = new GUIStyleState
            {
                textColor = new Color(0.0f, 0.0f, 0.0f, 1f)
            },
            normal = new GUIStyleState
            {
                textColor = new Color(0.0f, 0.0f, 0.0f, 1f),
                background = BGBinaryResources.EditorMiniPopupNormal.Texture
            },
            onActive = new GUIStyleState
            {
                textColor = new Color(0.900000036f, 0.900000036f, 0.900000036f, 1f)
            },
            onFocused = new GUIStyleState
            {
                textColor = new Color(1f, 1f, 1f, 1f)
            },
            onHover = new GUIStyleState
            {
                textColor = new Color(1f, 1f, 1f, 1f)
            },
            onNormal = new GUIStyleState
            {
                textColor = new Color(0.9019608f, 0.9019608f, 0.9019608f, 1f)
            }
        });

        /// <summary>
        /// Backing cache for Editor_miniButtonLeft.
        /// </summary>
        private static GUIStyle editorMiniButtonLeft;

        /// <summary>
        /// Left end of a row of mini buttons. Margin (4,0,2,2) leaves 4 px on the left and none on
        /// the right. When the next style's left margin is also 0, as in Editor_miniButtonMid and
        /// Editor_miniButtonRight, GUILayout places the two with no gap. Overflow bottom 1 lets the
        /// background reach 1 px below the control rect. Every state except hover and onHover has
        /// its own texture, and on states switch the text to light grey or white.
        /// </summary>
        public static GUIStyle Editor_miniButtonLeft => Get(ref editorMiniButtonLeft, () => new GUIStyle
        {
            border = new RectOffset(6, 6, 0, 0),
            padding = new RectOffset(6, 6, 2, 2),
            margin = new RectOffset(4, 0, 2, 2),
            overflow = new RectOffset(0, 0, 0, 1),
            font = new GUIStyle(GUI.skin.button).font,
            clipping = TextClipping.Clip,
            alignment = TextAnchor.MiddleCenter,
            richText = false,
            active = new GUIStyleState
            {
                textColor = new Color(0.0f, 0.0f, 0.0f, 1f),
                background = BGBinaryResources.EditorMiniButtonLeftActive.Texture
            },
            focused = new GUIStyleState
            {
                textColor = new Color(0.0f, 0.0f, 0.0f, 1f),
                background = BGBinaryResources.EditorMiniButtonLeftFocused.Texture
            },
            hover = new GUIStyleState
            {
                textColor = new Color(0.0f, 0.0f, 0.0f, 1f)
            },
            normal = new GUIStyleState
            {
                textColor = new Color(0.0f, 0.0f, 0.0f, 1f),
                background = BGBinaryResources.EditorMiniButtonLeftNormal.Texture
            },
            onActive = new GUIStyleState
            {
                textColor = new Color(0.900000036f, 0.900000036f, 0.900000036f, 1f),
                background = BGBinaryResources.EditorMiniButtonLeftOnActive.Texture
            },
            onFocused = new GUIStyleState
            {
                textColor = new Color(1f, 1f, 1f, 1f),
                background = BGBinaryResources.EditorMiniButtonLeftOnFocused.Texture
            },
            onHover = new GUIStyleState
            {
                textColor = new Color(1f, 1f, 1f, 1f)
            },
            onNormal = new GUIStyleState
            {
                textColor = new Color(0.9019608f, 0.9019608f, 0.9019608f, 1f),
                background = BGBinaryResources.EditorMiniButtonLeftOnNormal.Texture
            }
        });

        /// <summary>
        /// Backing cache for Editor_miniButton.
        /// </summary>
        private static GUIStyle editorMiniButton;

        /// <summary>
        /// Single mini button. It has the same border, padding, overflow and centred, clipped text
        /// as the left, mid and right pieces, but a 4 px margin on both sides, so it keeps a gap
        /// from anything beside it. Its textures come from the plain EditorMiniButton set.
        /// </summary>
        public static GUIStyle Editor_miniButton => Get(ref editorMiniButton, () => new GUIStyle
        {
            border = new RectOffset(6, 6, 0, 0),
            padding = new RectOffset(6, 6, 2, 2),
            margin = new RectOffset(4, 4, 2, 2),
            overflow = new RectOffset(0, 0, 0, 1),
            font = new GUIStyle(GUI.skin.button).font,
            clipping = TextClipping.Clip,
            alignment = TextAnchor.MiddleCenter,
            richText = false,
            active = new GUIStyleState
            {
                textColor = new Color(0.0f, 0.0f, 0.0f, 1f),
                background = BGBinaryResources.EditorMiniButtonActive.Texture
            },
            focused = new GUIStyleState
            {
                textColor = new Color(0.0f, 0.0f, 0.0f, 1f),
                background = BGBinaryResources.EditorMiniButtonFocused.Texture
            },
            hover = new GUIStyleState
            {
                textColor = new Color(0.0f, 0.0f, 0.0f, 1f)
            },
            normal = new GUIStyleState
            {
                textColor = new Color(0.0f, 0.0f, 0.0f, 1f),
                background = BGBinaryResources.EditorMiniButtonNormal.Texture
            },
            onActive = new GUIStyleState
            {
                textColor = new Color(0.900000036f, 0.900000036f, 0.900000036f, 1f),
                background = BGBinaryResources.EditorMiniButtonOnActive.Texture
            },
            onFocused = new GUIStyleState
            {
                textColor = new Color(1f, 1f, 1f, 1f),
                background = BGBinaryResources.EditorMiniButtonOnFocused.Texture
            },
            onHover = new GUIStyleState
            {
                textColor = new Color(1f, 1f, 1f, 1f)
            },
            onNormal = new GUIStyleState
            {
                textColor = new Color(0.9019608f, 0.9019608f, 0.9019608f, 1f),
                background = BGBinaryResources.EditorMiniButtonOnNormal.Texture
            }
        });

        /// <summary>
        /// Backing cache for Editor_miniButtonMid.
        /// </summary>
        private static GUIStyle editorMiniButtonMid;

        /// <summary>
        /// Middle piece of a mini button row. Left and right margins are both 0, so it meets the
        /// pieces on either side with no gap. Only the vertical 2 px margins and the Mid texture
        /// set distinguish it from the other pieces.
        /// </summary>
        public static GUIStyle Editor_miniButtonMid => Get(ref editorMiniButtonMid, () => new GUIStyle
        {
            border = new RectOffset(6, 6, 0, 0),
            padding = new RectOffset(6, 6, 2, 2),
            margin = new RectOffset(0, 0, 2, 2),
            overflow = new RectOffset(0, 0, 0, 1),
            font = new GUIStyle(GUI.skin.button).font,
            clipping = TextClipping.Clip,
            alignment = TextAnchor.MiddleCenter,
            richText = false,
            active = new GUIStyleState
            {
                textColor = new Color(0.0f, 0.0f, 0.0f, 1f),
                background = BGBinaryResources.EditorMiniButtonMidActive.Texture
            },
            focused = new GUIStyleState
            {
                textColor = new Color(0.0f, 0.0f, 0.0f, 1f),
                background = BGBinaryResources.EditorMiniButtonMidFocused.Texture
            },
            hover = new GUIStyleState
            {
                textColor = new Color(0.0f, 0.0f, 0.0f, 1f)
            },
            normal = new GUIStyleState
            {
                textColor = new Color(0.0f, 0.0f, 0.0f, 1f),
                background = BGBinaryResources.EditorMiniButtonMidNormal.Texture
            },
            onActive = new GUIStyleState
            {
                textColor = new Color(0.900000036f, 0.900000036f, 0.900000036f, 1f),
                background = BGBinaryResources.EditorMiniButtonMidOnActive.Texture
            },
            onFocused = new GUIStyleState
            {
                textColor = new Color(1f, 1f, 1f, 1f),
                background = BGBinaryResources.EditorMiniButtonMidOnFocused.Texture
            },
            onHover = new GUIStyleState
            {
                textColor = new Color(1f, 1f, 1f, 1f)
            },
            onNormal = new GUIStyleState
            {
                textColor = new Color(0.9019608f, 0.9019608f, 0.9019608f, 1f),
                background = BGBinaryResources.EditorMiniButtonMidOnNormal.Texture
            }
        });

        /// <summary>
        /// Backing cache for Editor_miniButtonRight.
        /// </summary>
        private static GUIStyle editorMiniButtonRight;

        /// <summary>
        /// Right end of a mini button row. Margin (0,4,2,2) mirrors Editor_miniButtonLeft: no gap
        /// on the left and 4 px on the right. A row drawn as Left, any number of Mid, then Right
        /// has gaps only at its two outer ends.
        /// </summary>
        public static GUIStyle Editor_miniButtonRight => Get(ref editorMiniButtonRight, () => new GUIStyle
        {
            border = new RectOffset(6, 6, 0, 0),
            padding = new RectOffset(6, 6, 2, 2),
            margin = new RectOffset(0, 4, 2, 2),
            overflow = new RectOffset(0, 0, 0, 1),
            font = new GUIStyle(GUI.skin.button).font,
            clipping = TextClipping.Clip,
            alignment = TextAnchor.MiddleCenter,
            richText = false,
            active = new GUIStyleState
            {
                textColor = new Color(0.0f, 0.0f, 0.0f, 1f),
                background = BGBinaryResources.EditorMiniButtonRightActive.Texture
            },
            focused = new GUIStyleState
            {
                textColor = new Color(0.0f, 0.0f, 0.0f, 1f),
                background = BGBinaryResources.EditorMiniButtonRightFocused.Texture
            },
            hover = new GUIStyleState
            {
                textColor = new Color(0.0f, 0.0f, 0.0f, 1f)
            },
            normal = new GUIStyleState
            {
                textColor = new Color(0.0f, 0.0f, 0.0f, 1f),
                background = BGBinaryResources.EditorMiniButtonRightNormal.Texture
            },
            onActive = new GUIStyleState
            {
                textColor = new Color(0.900000036f, 0.900000036f, 0.900000036f, 1f),
                background = BGBinaryResources.EditorMiniButtonRightOnActive.Texture
            },
            onFocused = new GUIStyleState
            {
                textColor = new Color(1f, 1f, 1f, 1f),
                background = BGBinaryResources.EditorMiniButtonRightOnFocused.Texture
            },
            onHover = new GUIStyleState
            {
                textColor = new Color(1f, 1f, 1f, 1f)
            },
            onNormal = new GUIStyleState
            {
                textColor = new Color(0.9019608f, 0.9019608f, 0.9019608f, 1f),
                background = BGBinaryResources.EditorMiniButtonRightOnNormal.Texture
            }
        });
        #endregion

        #region Custom styles

        /// <summary>
        /// Backing cache for CellHeader.
        /// </summary>
        private static GUIStyle cellHeader;

        /// <summary>
        /// Header cell with font size 12 and white, centred text on a header texture. It has an 8
        /// px unscaled border and 4 px padding on every side. The nested normal = { ... }
        /// initializer sets fields on the GUIStyleState the new style already owns instead of
        /// assigning a new state object. No other state is configured, so pressing or hovering does
        /// not change its look.
        /// </summary>
        public static GUIStyle CellHeader => Get(ref cellHeader, () => new GUIStyle
        {
            fontSize = 12,
            padding = new RectOffset(4, 4, 4, 4),
            border = new RectOffset(8, 8, 8, 8),
            alignment = TextAnchor.MiddleCenter,
            richText = false,
            normal =
            {
                textColor = Color.white,
                background = BGBinaryResources.BGHeader.Texture
            }
        });

        /// <summary>
        /// Backing cache for CellHeaderLTB.
        /// </summary>
        private static GUIStyle cellHeaderLTB;

        /// <summary>
        /// Matches CellHeader in font size, padding, border and white text; only the texture,
        /// BGHeaderLTB, differs. Headers drawn with either style therefore place their text at the
        /// same spot.
        /// </summary>
        public static GUIStyle CellHeaderLTB => Get(ref cellHeaderLTB, () => new GUIStyle
        {
            fontSize = 12,
            padding = new RectOffset(4, 4, 4, 4),
            border = new RectOffset(8, 8, 8, 8),
            alignment = TextAnchor.MiddleCenter,
            richText = false,
            normal =
            {
                textColor = Color.white,
                background = BGBinaryResources.BGHeaderLTB.Texture
            }
        });

        /// <summary>
        /// Backing cache for CellHeaderLRB.
        /// </summary>
        private static GUIStyle cellHeaderLRB;

        /// <summary>
        /// Like CellHeaderLTB but with font size 11 instead of 12 and the BGHeaderLRB texture, so
        /// its text is one size smaller than the two header styles above.
        /// </summary>
        public static GUIStyle CellHeaderLRB => Get(ref cellHeaderLRB, () => new GUIStyle
        {
            fontSize = 11,
            padding = new RectOffset(4, 4, 4, 4),
            border = new RectOffset(8, 8, 8, 8),
            alignment = TextAnchor.MiddleCenter,
            richText = false,
            normal =
            {
                textColor = Color.white,
                background = BGBinaryResources.BGHeaderLRB.Texture
            }
        });

        /// <summary>
        /// Backing cache for CellHeaderDesc.
        /// </summary>
        private static GUIStyle cellHeaderDesc;

        /// <summary>
        /// Header with a wider right border: 16 px of the texture's right side stays unscaled,
        /// against 8 px elsewhere. For a 120 px wide header, 8 px on the left and 16 px on the
        /// right keep their size and the middle 96 px stretch. Padding right is still 4, so centred
        /// text can extend over that 16 px end on a narrow header.
        /// </summary>
        public static GUIStyle CellHeaderDesc => Get(ref cellHeaderDesc, () => new GUIStyle
        {
            fontSize = 11,
            padding = new RectOffset(4, 4, 4, 4),
            border = new RectOffset(8, 16, 8, 8),
            alignment = TextAnchor.MiddleCenter,
            richText = false,
            normal =
            {
                textColor = Color.white,
                background = BGBinaryResources.BGHeaderDesc.Texture
            }
        });

        /// <summary>
        /// Backing cache for CellHeaderAsc.
        /// </summary>
        private static GUIStyle cellHeaderAsc;

        /// <summary>
        /// Same font size, padding and border as CellHeaderDesc; only the texture differs.
        /// Switching a header between these two styles does not move its text.
        /// </summary>
        public static GUIStyle CellHeaderAsc => Get(ref cellHeaderAsc, () => new GUIStyle
        {
            fontSize = 11,
            padding = new RectOffset(4, 4, 4, 4),
            border = new RectOffset(8, 16, 8, 8),
            alignment = TextAnchor.MiddleCenter,
            richText = false,
            normal =
            {
                textColor = Color.white,
                background = BGBinaryResources.BGHeaderAsc.Texture
            }
        });

        /// <summary>
        /// Backing cache for Cell.
        /// </summary>
        private static GUIStyle cell;

        /// <summary>
        /// Basic data cell. Padding (4,4,4,0) gives text 4 px at the top and sides and none at the
        /// bottom. Word wrap lets long values break onto more lines before TextClipping.Clip cuts
        /// whatever still does not fit. Active and focused both draw BGCellActive, so a pressed or
        /// keyboard-focused cell changes its texture. No text colour is set, so the state's default
        /// colour applies.
        /// </summary>
        public static GUIStyle Cell => Get(ref cell, () => new GUIStyle
        {
            padding = new RectOffset(4, 4, 4, 0),
            border = new RectOffset(8, 8, 8, 8),
            clipping = TextClipping.Clip,
            richText = false,
            wordWrap = true,
            normal =
            {
                background = BGBinaryResources.BGCell.Texture
            },
            active =
            {
                background = BGBinaryResources.BGCellActive.Texture
            },
            focused =
            {
                background = BGBinaryResources.BGCellActive.Texture
            }
        });

        /// <summary>
        /// Backing cache for CellLB.
        /// </summary>
        private static GUIStyle cellLB;

        /// <summary>
        /// Same as Cell apart from its normal texture, BGCellLB. Active and focused still share
        /// BGCellActive with Cell.
        /// </summary>
        public static GUIStyle CellLB => Get(ref cellLB, () => new GUIStyle
        {
            padding = new RectOffset(4, 4, 4, 0),
            border = new RectOffset(8, 8, 8, 8),
            clipping = TextClipping.Clip,
            richText = false,
            wordWrap = true,
            normal =
            {
                background = BGBinaryResources.BGCellLB.Texture
            },
            active =
            {
                background = BGBinaryResources.BGCellActive.Texture
            },
            focused =
            {
                background = BGBinaryResources.BGCellActive.Texture
            }
        });

        /// <summary>
        /// Backing cache for Cell2.
        /// </summary>
        private static GUIStyle cell2;
        /// <summary>
        /// Same layout as Cell, but its normal texture is BGCell2. The pressed and focused look is
        /// the same BGCellActive that Cell uses.
        /// </summary>
        public static GUIStyle Cell2 => Get(ref cell2, () => new GUIStyle
        {
            padding = new RectOffset(4, 4, 4, 0),
            border = new RectOffset(8, 8, 8, 8),
            clipping = TextClipping.Clip,
            richText = false,
            wordWrap = true,
            normal =
            {
                background = BGBinaryResources.BGCell2.Texture
            },
            active =
            {
                background = BGBinaryResources.BGCellActive.Texture
            },
            focused =
            {
                background = BGBinaryResources.BGCellActive.Texture
            }
        });

        /// <summary>
        /// Backing cache for Cell2LB.
        /// </summary>
        private static GUIStyle cell2LB;

        /// <summary>
        /// Same as Cell2 but with BGCell2LB as its normal texture. Active and focused again use
        /// BGCellActive.
        /// </summary>
        public static GUIStyle Cell2LB => Get(ref cell2LB, () => new GUIStyle
        {
            padding = new RectOffset(4, 4, 4, 0),
            border = new RectOffset(8, 8, 8, 8),
            clipping = TextClipping.Clip,
            richText = false,
            wordWrap = true,
            normal =
            {
                background = BGBinaryResources.BGCell2LB.Texture
            },
            active =
            {
                background = BGBinaryResources.BGCellActive.Texture
            },
            focused =
            {
                background = BGBinaryResources.BGCellActive.Texture
            }
        });

        /// <summary>
        /// Backing cache for CellSelected.
        /// </summary>
        private static GUIStyle cellSelected;

        /// <summary>
        /// Cell layout with white text over BGCellSelected. It sets active to BGCellActive but,
        /// unlike Cell, configures no focused background. Padding, border, clipping and word wrap
        /// match Cell, so a cell keeps its text position when it switches to this style.
        /// </summary>
        public static GUIStyle CellSelected => Get(ref cellSelected, () => new GUIStyle
        {
            padding = new RectOffset(4, 4, 4, 0),
            border = new RectOffset(8, 8, 8, 8),
            clipping = TextClipping.Clip,
            richText = false,
            wordWrap = true,
            normal =
            {
                textColor = Color.white,
                background = BGBinaryResources.BGCellSelected.Texture
            },
            active =
            {
                background = BGBinaryResources.BGCellActive.Texture
            }
        });

        /// <summary>
        /// Backing cache for CellPopup.
        /// </summary>
        private static GUIStyle cellPopup;

        /// <summary>
        /// Popup cell. Border (4,20,18,2) keeps the right 20 px and top 18 px of the texture
        /// unscaled. Padding right 18 with MiddleRight alignment ends the text against the right
        /// side, 18 px from the edge: in a 100 px wide cell, the text's right end sits at x 82.
        /// Padding left is 0, so a long value can run up to the cell's left edge before being
        /// clipped. Active and focused share BGCellPopupActive.
        /// </summary>
        public static GUIStyle CellPopup => Get(ref cellPopup, () => new GUIStyle
        {
            padding = new RectOffset(0, 18, 4, 4),
            border = new RectOffset(4, 20, 18, 2),
            clipping = TextClipping.Clip,
            alignment = TextAnchor.MiddleRight,
            richText = false,
            normal =
            {
                background = BGBinaryResources.BGCellPopup.Texture
            },
            active =
            {
                background = BGBinaryResources.BGCellPopupActive.Texture
            },
            focused =
            {
                background = BGBinaryResources.BGCellPopupActive.Texture
            }
        });

        /// <summary>
        /// Backing cache for CellPopupLB.
        /// </summary>
        private static GUIStyle cellPopupLB;

        /// <summary>
        /// Like CellPopup, but with bottom padding 0 and UpperRight alignment, so text sits at the
        /// top-right rather than centred vertically. Active and focused use BGCellPopupActiveLB.
        /// </summary>
        public static GUIStyle CellPopupLB => Get(ref cellPopupLB, () => new GUIStyle
        {
            padding = new RectOffset(0, 18, 4, 0),
            border = new RectOffset(4, 20, 18, 2),
            clipping = TextClipping.Clip,
            alignment = TextAnchor.UpperRight,
            richText = false,
            normal =
            {
                background = BGBinaryResources.BGCellPopupLB.Texture
            },
            active =
            {
                background = BGBinaryResources.BGCellPopupActiveLB.Texture
            },
            focused =
            {
                background = BGBinaryResources.BGCellPopupActiveLB.Texture
            }
        });

        /// <summary>
        /// Backing cache for CellToggle.
        /// </summary>
        private static GUIStyle cellToggle;

        /// <summary>
        /// Toggle cell. Border (4,22,19,2) keeps the right 22 px and top 19 px of the texture
        /// unscaled, and padding right 22 keeps right-aligned text out of that area. onNormal
        /// supplies a second texture; Unity draws with the on states when the control's on flag is
        /// set, for example a GUI.Toggle whose value is true. No clipping is set, unlike the other
        /// cell styles.
        /// </summary>
        public static GUIStyle CellToggle => Get(ref cellToggle, () => new GUIStyle
        {
            padding = new RectOffset(0, 22, 0, 0),
            border = new RectOffset(4, 22, 19, 2),
            alignment = TextAnchor.MiddleRight,
            richText = false,
            normal =
            {
                background = BGBinaryResources.BGCellToggle.Texture
            },
            onNormal =
            {
                background = BGBinaryResources.BGCellToggleOn.Texture
            }
        });

        /// <summary>
        /// Backing cache for CellToggleLB.
        /// </summary>
        private static GUIStyle cellToggleLB;

        /// <summary>
        /// Same as CellToggle with its own off and on textures, BGCellToggleLB and
        /// BGCellToggleOnLB. Sizes and alignment are unchanged.
        /// </summary>
        public static GUIStyle CellToggleLB => Get(ref cellToggleLB, () => new GUIStyle
        {
            padding = new RectOffset(0, 22, 0, 0),
            border = new RectOffset(4, 22, 19, 2),
            alignment = TextAnchor.MiddleRight,
            richText = false,
            normal =
            {
                background = BGBinaryResources.BGCellToggleLB.Texture
            },
            onNormal =
            {
                background = BGBinaryResources.BGCellToggleOnLB.Texture
            }
        });

        /// <summary>
        /// Backing cache for CellButton.
        /// </summary>
        private static GUIStyle cellButton;

        /// <summary>
        /// Button-like cell. Padding is 8 px on the left and 4 px elsewhere. Text is Color32
        /// (4,86,107) and switches to the lighter (117,189,206) while pressed. byte.MaxValue for
        /// alpha means 255, fully opaque. Word wrap and clipping behave as in Cell.
        /// </summary>
        public static GUIStyle CellButton => Get(ref cellButton, () => new GUIStyle
        {
            padding = new RectOffset(8, 4, 4, 4),
            border = new RectOffset(8, 8, 8, 8),
            clipping = TextClipping.Clip,
            wordWrap = true,
            richText = false,
            normal =
            {
                background = BGBinaryResources.BGCellButton.Texture,
                textColor = new Color32(4, 86, 107, byte.MaxValue)
            },
            active =
            {
                background = BGBinaryResources.BGCellButtonPressed.Texture,
                textColor = new Color32(117, 189, 206, byte.MaxValue)
            }
        });

        /// <summary>
        /// Backing cache for CellButtonLB.
        /// </summary>
        private static GUIStyle cellButtonLB;

        /// <summary>
        /// Same text colours, padding and border as CellButton. Only the normal and pressed
        /// textures differ.
        /// </summary>
        public static GUIStyle CellButtonLB => Get(ref cellButtonLB, () => new GUIStyle
        {
            padding = new RectOffset(8, 4, 4, 4),
            border = new RectOffset(8, 8, 8, 8),
            clipping = TextClipping.Clip,
            wordWrap = true,
            richText = false,
            normal =
            {
                background = BGBinaryResources.BGCellButtonLB.Texture,
                textColor = new Color32(4, 86, 107, byte.MaxValue)
            },
            active =
            {
                background = BGBinaryResources.BGCellButtonPressedLB.Texture,
                textColor = new Color32(117, 189, 206, byte.MaxValue)
            }
        });

        /// <summary>
        /// Backing cache for CellButtonNoValue.
        /// </summary>
        private static GUIStyle cellButtonNoValue;

        /// <summary>
        /// CellButton layout with grey text: 80 per channel normally and 161 while pressed. Its
        /// textures are the NoValue set.
        /// </summary>
        public static GUIStyle CellButtonNoValue => Get(ref cellButtonNoValue, () => new GUIStyle
        {
            padding = new RectOffset(8, 4, 4, 4),
            border = new RectOffset(8, 8, 8, 8),
            clipping = TextClipping.Clip,
            wordWrap = true,
            richText = false,
            normal =
            {
                background = BGBinaryResources.BGCellButtonNoValue.Texture,
                textColor = new Color32(80, 80, 80, byte.MaxValue)
            },
            active =
            {
                background = BGBinaryResources.BGCellButtonNoValuePressed.Texture,
                textColor = new Color32(161, 161, 161, byte.MaxValue)
            }
        });

        /// <summary>
        /// Backing cache for CellButtonNoValueLB.
        /// </summary>
        private static GUIStyle cellButtonNoValueLB;

        /// <summary>
        /// Same grey text and layout as CellButtonNoValue, with the NoValueLB textures.
        /// </summary>
        public static GUIStyle CellButtonNoValueLB => Get(ref cellButtonNoValueLB, () => new GUIStyle
        {
            padding = new RectOffset(8, 4, 4, 4),
            border = new RectOffset(8, 8, 8, 8),
            clipping = TextClipping.Clip,
            wordWrap = true,
            richText = false,
            normal =
            {
                background = BGBinaryResources.BGCellButtonNoValueLB.Texture,
                textColor = new Color32(80, 80, 80, byte.MaxValue)
            },
            active =
            {
                background = BGBinaryResources.BGCellButtonNoValuePressedLB.Texture,
                textColor = new Color32(161, 161, 161, byte.MaxValue)
            }
        });

        /// <summary>
        /// Backing cache for TableName.
        /// </summary>
        private static GUIStyle tableName;

        /// <summary>
        /// Bold title strip with a fixed height of 18, so GUILayout never makes it taller for
        /// larger text. Padding is 14 px on the left and 20 px on the right, and the text colour is
        /// Color32 (102,144,165).
        /// </summary>
        public static GUIStyle TableName => Get(ref tableName, () => new GUIStyle
        {
            padding = new RectOffset(14, 20, 2, 2),
            border = new RectOffset(8, 8, 8, 8),
            fixedHeight = 18f,
            fontStyle = FontStyle.Bold,
            richText = false,
            normal =
            {
                background = BGBinaryResources.BGTableName.Texture,
                textColor = new Color32(102, 144, 165, byte.MaxValue)
            }
        });

        /// <summary>
        /// Backing cache for SplitterPaneLeft.
        /// </summary>
        private static GUIStyle splitterPaneLeft;

        /// <summary>
        /// Left pane background. Margin (2,0,2,2) leaves no space on its right, so in a horizontal
        /// layout it meets a neighbour whose left margin is also 0, such as SplitterPaneRight. It
        /// has a 2 px unscaled border and 4 px padding.
        /// </summary>
        public static GUIStyle SplitterPaneLeft => Get(ref splitterPaneLeft, () => new GUIStyle
        {
            padding = new RectOffset(4, 4, 4, 4),
            margin = new RectOffset(2, 0, 2, 2),
            border = new RectOffset(2, 2, 2, 2),
            richText = false,
            normal =
            {
                background = BGBinaryResources.BGSplitPaneL.Texture
            }
        });

        /// <summary>
        /// Backing cache for SplitterPaneRight.
        /// </summary>
        private static GUIStyle splitterPaneRight;

        /// <summary>
        /// Mirror of SplitterPaneLeft. Margin (0,2,2,2) leaves nothing on the left and 2 px on the
        /// right; border and padding are identical.
        /// </summary>
        public static GUIStyle SplitterPaneRight => Get(ref splitterPaneRight, () => new GUIStyle
        {
            padding = new RectOffset(4, 4, 4, 4),
            margin = new RectOffset(0, 2, 2, 2),
            border = new RectOffset(2, 2, 2, 2),
            richText = false,
            normal =
            {
                background = BGBinaryResources.BGSplitPaneR.Texture
            }
        });

        /// <summary>
        /// Backing cache for ButtonAdd.
        /// </summary>
        private static GUIStyle buttonAdd;

        /// <summary>
        /// Icon button 22 by 22 px. The non-zero fixedWidth and fixedHeight make GUILayout use that
        /// size whatever content is passed. Pressing swaps to BGButtonAddPressed.
        /// </summary>
        public static GUIStyle ButtonAdd => Get(ref buttonAdd, () => new GUIStyle
        {
            border = new RectOffset(4, 4, 4, 4),
            fixedWidth = 22f,
            fixedHeight = 22f,
            richText = false,
            normal =
            {
                background = BGBinaryResources.BGButtonAdd.Texture
            },
            active =
            {
                background = BGBinaryResources.BGButtonAddPressed.Texture
            }
        });

        /// <summary>
        /// Backing cache for ButtonDelete.
        /// </summary>
        private static GUIStyle buttonDelete;

        /// <summary>
        /// Delete button with no fixed size, so its size comes from the rect or layout the caller
        /// gives it. Border (2,2,16,4) keeps the top 16 px and bottom 4 px of the texture unscaled
        /// when the button is taller than the image.
        /// </summary>
        public static GUIStyle ButtonDelete => Get(ref buttonDelete, () => new GUIStyle
        {
            border = new RectOffset(2, 2, 16, 4),
            richText = false,
            normal =
            {
                background = BGBinaryResources.BGButtonDelete.Texture
            },
            active =
            {
                background = BGBinaryResources.BGButtonDeletePressed.Texture
            }
        });

        /// <summary>
        /// Backing cache for ButtonDeleteNB.
        /// </summary>
        private static GUIStyle buttonDeleteNB;

        /// <summary>
        /// Same border as ButtonDelete with its own normal and pressed textures.
        /// </summary>
        public static GUIStyle ButtonDeleteNB => Get(ref buttonDeleteNB, () => new GUIStyle
        {
            border = new RectOffset(2, 2, 16, 4),
            richText = false,
            normal =
            {
                background = BGBinaryResources.BGButtonDeleteNB.Texture
            },
            active =
            {
                background = BGBinaryResources.BGButtonDeleteNBPressed.Texture
            }
        });

        /// <summary>
        /// Backing cache for Pane.
        /// </summary>
        private static GUIStyle pane;

        /// <summary>
        /// General pane background. It has a 2 px unscaled border and 4 px padding and margin on
        /// each side, so unlike the splitter panes it keeps a gap on both sides in a horizontal
        /// layout.
        /// </summary>
        public static GUIStyle Pane => Get(ref pane, () => new GUIStyle
        {
            border = new RectOffset(2, 2, 2, 2),
            padding = new RectOffset(4, 4, 4, 4),
            margin = new RectOffset(4, 4, 4, 4),
            richText = false,
            normal =
            {
                background = BGBinaryResources.BGSplitPane.Texture
            }
        });

        /// <summary>
        /// Backing cache for LabelMultiline.
        /// </summary>
        private static GUIStyle labelMultiline;

        /// <summary>
        /// The only style here with richText on, so markup tags in its text are parsed rather than
        /// shown literally. It sets no background and passes noTexture as true. Without that flag
        /// Get would find normal.background null on every read and build a new style each time.
        /// Text wraps and is anchored at the lower centre.
        /// </summary>
        public static GUIStyle LabelMultiline => Get(ref labelMultiline, () => new GUIStyle
        {
            border = new RectOffset(4, 4, 4, 4),
            wordWrap = true,
            richText = true,
            alignment = TextAnchor.LowerCenter
        }, true);


        /// <summary>
        /// Backing cache for Logo.
        /// </summary>
        private static GUIStyle logo;

        /// <summary>
        /// Logo area. With no border set, the whole BGLogo texture is scaled to the control rect.
        /// Margin and padding are 4 px on each side.
        /// </summary>
        public static GUIStyle Logo => Get(ref logo, () => new GUIStyle
        {
            margin = new RectOffset(4, 4, 4, 4),
            padding = new RectOffset(4, 4, 4, 4),
            richText = false,
            normal =
            {
                background = BGBinaryResources.BGLogo.Texture
            }
        });

        /// <summary>
        /// Backing cache for TableBack.
        /// </summary>
        private static GUIStyle tableBack;

        /// <summary>
        /// Table background with left-aligned text, vertically centred, in Color32 (122,159,178).
        /// It has a 2 px unscaled border and 4 px padding.
        /// </summary>
        public static GUIStyle TableBack => Get(ref tableBack, () => new GUIStyle
        {
            border = new RectOffset(2, 2, 2, 2),
            padding = new RectOffset(4, 4, 4, 4),
            alignment = TextAnchor.MiddleLeft,
            richText = false,
            normal =
            {
                background = BGBinaryResources.BGTableBack.Texture,
                textColor = new Color32(122, 159, 178, byte.MaxValue)
            }
        });

        /// <summary>
        /// Backing cache for Settings.
        /// </summary>
        private static GUIStyle settings;

        /// <summary>
        /// 22 by 22 px icon button that shows BGButtonSettings and switches to the pressed texture
        /// while held. SettingsRed below has the same shape.
        /// </summary>
        public static GUIStyle Settings => Get(ref settings, () => new GUIStyle
        {
            border = new RectOffset(4, 4, 4, 4),
            fixedWidth = 22f,
            fixedHeight = 22f,
            richText = false,
            normal =
            {
                background = BGBinaryResources.BGButtonSettings.Texture
            },
            active =
            {
                background = BGBinaryResources.BGButtonSettingsPressed.Texture
            }
        });

        /// <summary>
        /// Backing cache for CellIncluded.
        /// </summary>
        private static GUIStyle cellIncluded;

        /// <summary>
        /// Cell with white, left-aligned text and a 12 px unscaled border, wider than the 8 px
        /// border of the ordinary cells. Text is clipped, not wrapped.
        /// </summary>
        public static GUIStyle CellIncluded => Get(ref cellIncluded, () => new GUIStyle
        {
            border = new RectOffset(12, 12, 12, 12),
            padding = new RectOffset(4, 4, 4, 4),
            alignment = TextAnchor.MiddleLeft,
            clipping = TextClipping.Clip,
            richText = false,
            normal =
            {
                background = BGBinaryResources.BGCellIncluded.Texture,
                textColor = Color.white
            }
        });

        /// <summary>
        /// Backing cache for Button.
        /// </summary>
        private static GUIStyle button;

        /// <summary>
        /// Text button. Text is Color32 (37,54,60) both normally and while pressed, so only the
        /// texture changes on press. Padding (6,6,2,3) and a 1 px margin make it more compact than
        /// Unity's stock editor button.
        /// </summary>
        public static GUIStyle Button => Get(ref button, () => new GUIStyle
        {
            border = new RectOffset(4, 4, 4, 4),
            padding = new RectOffset(6, 6, 2, 3),
            margin = new RectOffset(1, 1, 1, 1),
            alignment = TextAnchor.MiddleCenter,
            clipping = TextClipping.Clip,
            richText = false,
            normal =
            {
                background = BGBinaryResources.BGButton.Texture,
                textColor = new Color32(37, 54, 60, byte.MaxValue)
            },
            active =
            {
                background = BGBinaryResources.BGButtonPressed.Texture,
                textColor = new Color32(37, 54, 60, byte.MaxValue)
            }
        });

        /// <summary>
        /// Backing cache for ButtonNoValue.
        /// </summary>
        private static GUIStyle buttonNoValue;

        /// <summary>
        /// Identical to Button apart from its normal and pressed textures, so the two can be
        /// swapped in place without moving anything.
        /// </summary>
        public static GUIStyle ButtonNoValue => Get(ref buttonNoValue, () => new GUIStyle
        {
            border = new RectOffset(4, 4, 4, 4),
            padding = new RectOffset(6, 6, 2, 3),
            margin = new RectOffset(1, 1, 1, 1),
            alignment = TextAnchor.MiddleCenter,
            clipping = TextClipping.Clip,
            richText = false,
            normal =
            {
                background = BGBinaryResources.BGButtonNoValue.Texture,
                textColor = new Color32(37, 54, 60, byte.MaxValue)
            },
            active =
            {
                background = BGBinaryResources.BGButtonNoValuePressed.Texture,
                textColor = new Color32(37, 54, 60, byte.MaxValue)
            }
        });

        /// <summary>
        /// Backing cache for Tab.
        /// </summary>
        private static GUIStyle tab;
        /// <summary>
        /// Tab with a fixed height of 19 and centred text. onNormal draws BGTabFocus with white
        /// text, so when the control is drawn in its on state (for example the selected entry of a
        /// toolbar, or a toggle set to true) it uses that look instead of BGTab. The active state
        /// sets only a background and leaves its text colour unset.
        /// </summary>
        public static GUIStyle Tab => Get(ref tab, () => new GUIStyle
        {
            border = new RectOffset(4, 4, 4, 4),
            padding = new RectOffset(5, 5, 0, 0),
            alignment = TextAnchor.MiddleCenter,
            fixedHeight = 19f,
            richText = false,
            normal =
            {
                background = BGBinaryResources.BGTab.Texture,
                textColor = new Color32(37, 54, 60, byte.MaxValue)
            },
            active =
            {
                background = BGBinaryResources.BGTabPressed.Texture
            },
            onNormal =
            {
                background = BGBinaryResources.BGTabFocus.Texture,
                textColor = Color.white
            }
        });

        /// <summary>
        /// Backing cache for Attention.
        /// </summary>
        private static GUIStyle attention;

        /// <summary>
        /// Highlighted box with dark red text, Color32 (120,0,0), centred. Padding is only 1 px, so
        /// text nearly touches the frame.
        /// </summary>
        public static GUIStyle Attention => Get(ref attention, () => new GUIStyle
        {
            border = new RectOffset(4, 4, 4, 4),
            padding = new RectOffset(1, 1, 1, 1),
            alignment = TextAnchor.MiddleCenter,
            richText = false,
            normal =
            {
                background = BGBinaryResources.BGAttention.Texture,
                textColor = new Color32(120, 0, 0, byte.MaxValue)
            }
        });

        /// <summary>
        /// Backing cache for Copy.
        /// </summary>
        private static GUIStyle copy;

        /// <summary>
        /// Only a 4 px border and the BGCopy texture: no padding, no fixed size and no pressed
        /// state.
        /// </summary>
        public static GUIStyle Copy => Get(ref copy, () => new GUIStyle
        {
            border = new RectOffset(4, 4, 4, 4),
            richText = false,
            normal =
            {
                background = BGBinaryResources.BGCopy.Texture
            }
        });

        /// <summary>
        /// Backing cache for Menu.
        /// </summary>
        private static GUIStyle menu;

        /// <summary>
        /// Menu button. Border (2,2,17,4) keeps the top 17 px of the texture unscaled, one pixel
        /// more than ButtonDelete and Up, and pressing swaps to BGMenuPressed.
        /// </summary>
        public static GUIStyle Menu => Get(ref menu, () => new GUIStyle
        {
            border = new RectOffset(2, 2, 17, 4),
            richText = false,
            normal =
            {
                background = BGBinaryResources.BGMenu.Texture
            },
            active =
            {
                background = BGBinaryResources.BGMenuPressed.Texture
            }
        });

        /// <summary>
        /// Backing cache for RemoveNullable.
        /// </summary>
        private static GUIStyle removeNullable;

        /// <summary>
        /// Background box with an 8 px unscaled border and 4 px padding. Only the normal state is
        /// styled.
        /// </summary>
        public static GUIStyle RemoveNullable => Get(ref removeNullable, () => new GUIStyle
        {
            border = new RectOffset(8, 8, 8, 8),
            padding = new RectOffset(4, 4, 4, 4),
            richText = false,
            normal =
            {
                background = BGBinaryResources.BGRemoveNullable.Texture
            }
        });

        /// <summary>
        /// Backing cache for RemoveNullableLB.
        /// </summary>
        private static GUIStyle removeNullableLB;

        /// <summary>
        /// Same as RemoveNullable with the BGRemoveNullableLB texture.
        /// </summary>
        public static GUIStyle RemoveNullableLB => Get(ref removeNullableLB, () => new GUIStyle
        {
            border = new RectOffset(8, 8, 8, 8),
            padding = new RectOffset(4, 4, 4, 4),
            richText = false,
            normal =
            {
                background = BGBinaryResources.BGRemoveNullableLB.Texture
            }
        });

        /// <summary>
        /// Backing cache for NotValidOnly.
        /// </summary>
        private static GUIStyle notValidOnly;

        /// <summary>
        /// 22 by 22 px icon with no active state, so pressing does not change its texture.
        /// NotValidOnlyOn is a separate style with a different texture.
        /// </summary>
        public static GUIStyle NotValidOnly => Get(ref notValidOnly, () => new GUIStyle
        {
            border = new RectOffset(4, 4, 4, 4),
            fixedWidth = 22f,
            fixedHeight = 22f,
            richText = false,
            normal =
            {
                background = BGBinaryResources.BGNotValidOnly.Texture
            }
        });

        /// <summary>
        /// Backing cache for NotValidOnlyOn.
        /// </summary>
        private static GUIStyle notValidOnlyOn;

        /// <summary>
        /// Counterpart of NotValidOnly with the same size and border and its own normal texture;
        /// neither style uses on states.
        /// </summary>
        public static GUIStyle NotValidOnlyOn => Get(ref notValidOnlyOn, () => new GUIStyle
        {
            border = new RectOffset(4, 4, 4, 4),
            fixedWidth = 22f,
            fixedHeight = 22f,
            richText = false,
            normal =
            {
                background = BGBinaryResources.BGNotValidOnlyOn.Texture
            }
        });

        /// <summary>
        /// Backing cache for Filter.
        /// </summary>
        private static GUIStyle filter;

        /// <summary>
        /// 22 by 22 px icon with only a normal texture. FilterOn supplies the other look as a
        /// separate style.
        /// </summary>
        public static GUIStyle Filter => Get(ref filter, () => new GUIStyle
        {
            border = new RectOffset(4, 4, 4, 4),
            fixedWidth = 22f,
            fixedHeight = 22f,
            richText = false,
            normal =
            {
                background = BGBinaryResources.BGFilter.Texture
            }
        });

        /// <summary>
        /// Backing cache for FilterOn.
        /// </summary>
        private static GUIStyle filterOn;

        /// <summary>
        /// Same size and border as Filter with the BGFilterOn texture.
        /// </summary>
        public static GUIStyle FilterOn => Get(ref filterOn, () => new GUIStyle
        {
            border = new RectOffset(4, 4, 4, 4),
            fixedWidth = 22f,
            fixedHeight = 22f,
            richText = false,
            normal =
            {
                background = BGBinaryResources.BGFilterOn.Texture
            }
        });

        /// <summary>
        /// Backing cache for SettingsRed.
        /// </summary>
        private static GUIStyle settingsRed;

        /// <summary>
        /// Same shape as Settings with the red settings textures for normal and pressed, so
        /// replacing one with the other leaves the layout unchanged.
        /// </summary>
        public static GUIStyle SettingsRed => Get(ref settingsRed, () => new GUIStyle
        {
            border = new RectOffset(4, 4, 4, 4),
            fixedWidth = 22f,
            fixedHeight = 22f,
            richText = false,
            normal =
            {
                background = BGBinaryResources.BGButtonSettingsRed.Texture
            },
            active =
            {
                background = BGBinaryResources.BGButtonSettingsRedPressed.Texture
            }
        });

        /// <summary>
        /// Backing cache for Down.
        /// </summary>
        private static GUIStyle down;

        /// <summary>
        /// 22 by 22 px icon button with a pressed texture. Unlike Up it has a fixed size and a
        /// uniform 4 px border.
        /// </summary>
        public static GUIStyle Down => Get(ref down, () => new GUIStyle
        {
            border = new RectOffset(4, 4, 4, 4),
            fixedWidth = 22f,
            fixedHeight = 22f,
            richText = false,
            normal =
            {
                background = BGBinaryResources.BGDown.Texture
            },
            active =
            {
                background = BGBinaryResources.BGDownPressed.Texture
            }
        });

        /// <summary>
        /// Backing cache for Up.
        /// </summary>
        private static GUIStyle up;

        /// <summary>
        /// Not the mirror of Down: it has no fixed size and uses ButtonDelete's border (2,2,16,4),
        /// so its size comes from the caller's rect.
        /// </summary>
        public static GUIStyle Up => Get(ref up, () => new GUIStyle
        {
            border = new RectOffset(2, 2, 16, 4),
            richText = false,
            normal =
            {
                background = BGBinaryResources.BGUp.Texture
            },
            active =
            {
                background = BGBinaryResources.BGUpPressed.Texture
            }
        });

        /// <summary>
        /// Backing cache for WindowTitle.
        /// </summary>
        private static GUIStyle windowTitle;

        /// <summary>
        /// Title background with an 8 px unscaled border and a 2 px margin. There is no padding, so
        /// content starts at the rect edge.
        /// </summary>
        public static GUIStyle WindowTitle => Get(ref windowTitle, () => new GUIStyle
        {
            border = new RectOffset(8, 8, 8, 8),
            margin = new RectOffset(2, 2, 2, 2),
            richText = false,
            normal =
            {
                background = BGBinaryResources.BGWindowTitle.Texture
            }
        });

        /// <summary>
        /// Backing cache for Tools.
        /// </summary>
        private static GUIStyle tools;

        /// <summary>
        /// 22 by 22 px icon button with normal and pressed textures.
        /// </summary>
        public static GUIStyle Tools => Get(ref tools, () => new GUIStyle
        {
            border = new RectOffset(4, 4, 4, 4),
            fixedWidth = 22f,
            fixedHeight = 22f,
            richText = false,
            normal =
            {
                background = BGBinaryResources.BGTools.Texture
            },
            active =
            {
                background = BGBinaryResources.BGToolsPressed.Texture
            }
        });

        /// <summary>
        /// Backing cache for RedText.
        /// </summary>
        private static GUIStyle redText;

        /// <summary>
        /// Text-only style: normal text is Color.red and there is no background. For that reason it
        /// passes noTexture as true, so Get keeps the first instance instead of building a new one
        /// on each read. Every other setting is GUIStyle's default.
        /// </summary>
        public static GUIStyle RedText => Get(ref redText, () => new GUIStyle
        {
            richText = false,
            normal =
            {
                textColor = Color.red
            }
        }, true);

        /// <summary>
        /// Backing cache for ButtonError.
        /// </summary>
        private static GUIStyle buttonError;

        /// <summary>
        /// Same border, padding, margin, alignment and clipping as Button with the error textures,
        /// but it sets no text colour, so its text uses the state's default colour.
        /// </summary>
        public static GUIStyle ButtonError => Get(ref buttonError, () => new GUIStyle
        {
            border = new RectOffset(4, 4, 4, 4),
            padding = new RectOffset(6, 6, 2, 3),
            margin = new RectOffset(1, 1, 1, 1),
            alignment = TextAnchor.MiddleCenter,
            clipping = TextClipping.Clip,
            richText = false,
            normal =
            {
                background = BGBinaryResources.BGButtonError.Texture
            },
            active =
            {
                background = BGBinaryResources.BGButtonErrorPressed.Texture
            }
        });

        /// <summary>
        /// Backing cache for Background.
        /// </summary>
        private static GUIStyle background;

        /// <summary>
        /// Fill style. stretchWidth and stretchHeight let GUILayout grow it to take the remaining
        /// space in both directions. Normal text is black.
        /// </summary>
        public static GUIStyle Background => Get(ref background, () => new GUIStyle
        {
            stretchHeight = true,
            stretchWidth = true,
            richText = false,
            normal =
            {
                background = BGBinaryResources.BGBackground.Texture,
                textColor = Color.black
            }
        });

        /// <summary>
        /// Backing cache for ButtonMoveUp.
        /// </summary>
        private static GUIStyle buttonMoveUp;

        /// <summary>
        /// 22 by 22 px icon button with normal and pressed textures, paired with ButtonMoveDown.
        /// </summary>
        public static GUIStyle ButtonMoveUp => Get(ref buttonMoveUp, () => new GUIStyle
        {
            border = new RectOffset(4, 4, 4, 4),
            fixedWidth = 22f,
            fixedHeight = 22f,
            richText = false,
            normal =
            {
                background = BGBinaryResources.BGMoveUp.Texture
            },
            active =
            {
                background = BGBinaryResources.BGMoveUpPressed.Texture
            }
        });

        /// <summary>
        /// Backing cache for ButtonMoveDown.
        /// </summary>
        private static GUIStyle buttonMoveDown;

        /// <summary>
        /// Same size and border as ButtonMoveUp, so the two line up exactly when placed side by
        /// side.
        /// </summary>
        public static GUIStyle ButtonMoveDown => Get(ref buttonMoveDown, () => new GUIStyle
        {
            border = new RectOffset(4, 4, 4, 4),
            fixedWidth = 22f,
            fixedHeight = 22f,
            richText = false,
            normal =
            {
                background = BGBinaryResources.BGMoveDown.Texture
            },
            active =
            {
                background = BGBinaryResources.BGMoveDownPressed.Texture
            }
        });

        /// <summary>
        /// Backing cache for ButtonDeselect.
        /// </summary>
        private static GUIStyle buttonDeselect;

        /// <summary>
        /// 22 by 22 px icon button; pressing swaps to BGDeselectPressed.
        /// </summary>
        public static GUIStyle ButtonDeselect => Get(ref buttonDeselect, () => new GUIStyle
        {
            border = new RectOffset(4, 4, 4, 4),
            fixedWidth = 22f,
            fixedHeight = 22f,
            richText = false,
            normal =
            {
                background = BGBinaryResources.BGDeselect.Texture
            },
            active =
            {
                background = BGBinaryResources.BGDeselectPressed.Texture
            }
        });

        /// <summary>
        /// Backing cache for ButtonCopy.
        /// </summary>
        private static GUIStyle buttonCopy;

        /// <summary>
        /// 22 by 22 px icon button. Unlike Copy it has a fixed size and a pressed texture.
        /// </summary>
        public static GUIStyle ButtonCopy => Get(ref buttonCopy, () => new GUIStyle
        {
            border = new RectOffset(4, 4, 4, 4),
            fixedWidth = 22f,
            fixedHeight = 22f,
            richText = false,
            normal =
            {
                background = BGBinaryResources.BGCopyButton.Texture
            },
            active =
            {
                background = BGBinaryResources.BGCopyButtonPressed.Texture
            }
        });

        /// <summary>
        /// Backing cache for ButtonReload.
        /// </summary>
        private static GUIStyle buttonReload;

        /// <summary>
        /// Icon button without a fixed size, so its dimensions come from the rect or layout the
        /// caller supplies.
        /// </summary>
        public static GUIStyle ButtonReload => Get(ref buttonReload, () => new GUIStyle
        {
            border = new RectOffset(4, 4, 4, 4),
            richText = false,
            normal =
            {
                background = BGBinaryResources.BGButtonReload.Texture
            },
            active =
            {
                background = BGBinaryResources.BGButtonReloadPressed.Texture
            }
        });

        /// <summary>
        /// Backing cache for ButtonClearFilter.
        /// </summary>
        private static GUIStyle buttonClearFilter;

        /// <summary>
        /// 22 by 22 px icon button. ButtonClearFilterActive is its alternate look, with the same
        /// size.
        /// </summary>
        public static GUIStyle ButtonClearFilter => Get(ref buttonClearFilter, () => new GUIStyle
        {
            border = new RectOffset(4, 4, 4, 4),
            fixedWidth = 22f,
            fixedHeight = 22f,
            richText = false,
            normal =
            {
                background = BGBinaryResources.BGButtonClearFilter.Texture
            },
            active =
            {
                background = BGBinaryResources.BGButtonClearFilterPressed.Texture
            }
        });

        /// <summary>
        /// Backing cache for ButtonClearFilterActive.
        /// </summary>
        private static GUIStyle buttonClearFilterActive;

        /// <summary>
        /// Same shape as ButtonClearFilter with the Active textures for normal and pressed.
        /// </summary>
        public static GUIStyle ButtonClearFilterActive => Get(ref buttonClearFilterActive, () => new GUIStyle
        {
            border = new RectOffset(4, 4, 4, 4),
            fixedWidth = 22f,
            fixedHeight = 22f,
            richText = false,
            normal =
            {
                background = BGBinaryResources.BGButtonClearFilterActive.Texture
            },
            active =
            {
                background = BGBinaryResources.BGButtonClearFilterActivePressed.Texture
            }
        });

        /// <summary>
        /// Backing cache for CellMergeEqual.
        /// </summary>
        private static GUIStyle cellMergeEqual;

        /// <summary>
        /// 22 by 22 px icon with clipping on and no pressed state, so it looks the same whether or
        /// not it is clicked.
        /// </summary>
        public static GUIStyle CellMergeEqual => Get(ref cellMergeEqual, () => new GUIStyle
        {
            border = new RectOffset(4, 4, 4, 4),
            fixedWidth = 22f,
            fixedHeight = 22f,
            clipping = TextClipping.Clip,
            richText = false,
            normal =
            {
                background = BGBinaryResources.BGMergeEqual.Texture
            }
        });

        /// <summary>
        /// Backing cache for ButtonMergeApply.
        /// </summary>
        private static GUIStyle buttonMergeApply;

        /// <summary>
        /// 22 by 22 px icon button with normal and pressed textures.
        /// </summary>
        public static GUIStyle ButtonMergeApply => Get(ref buttonMergeApply, () => new GUIStyle
        {
            border = new RectOffset(4, 4, 4, 4),
            fixedWidth = 22f,
            fixedHeight = 22f,
            richText = false,
            normal =
            {
                background = BGBinaryResources.BGMergeApply.Texture
            },
            active =
            {
                background = BGBinaryResources.BGMergeApplyPressed.Texture
            }
        });

        /// <summary>
        /// Backing cache for Pin.
        /// </summary>
        private static GUIStyle pin;

        /// <summary>
        /// 22 by 22 px icon with only a normal texture. The pressed look is a separate style,
        /// PinPressed, not this style's active state.
        /// </summary>
        public static GUIStyle Pin => Get(ref pin, () => new GUIStyle
        {
            border = new RectOffset(4, 4, 4, 4),
            fixedWidth = 22f,
            fixedHeight = 22f,
            richText = false,
            normal =
            {
                background = BGBinaryResources.BGPin.Texture
            }
        });

        /// <summary>
        /// Backing cache for PinPressed.
        /// </summary>
        private static GUIStyle pinPressed;

        /// <summary>
        /// Same size as Pin but its normal texture is BGPinPressed, so this look appears only when
        /// this style is chosen, not while the mouse is held.
        /// </summary>
        public static GUIStyle PinPressed => Get(ref pinPressed, () => new GUIStyle
        {
            border = new RectOffset(4, 4, 4, 4),
            fixedWidth = 22f,
            fixedHeight = 22f,
            richText = false,
            normal =
            {
                background = BGBinaryResources.BGPinPressed.Texture
            }
        });

        /// <summary>
        /// Backing cache for DeltaMode.
        /// </summary>
        private static GUIStyle deltaMode;

        /// <summary>
        /// Box with centred text in Color32 (127,97,23), a 4 px border and 4 px padding.
        /// </summary>
        public static GUIStyle DeltaMode => Get(ref deltaMode, () => new GUIStyle
        {
            border = new RectOffset(4, 4, 4, 4),
            padding = new RectOffset(4, 4, 4, 4),
            alignment = TextAnchor.MiddleCenter,
            richText = false,
            normal =
            {
                background = BGBinaryResources.BGDeltaMode.Texture,
                textColor = new Color32(127, 97, 23, byte.MaxValue)
            }
        });

        /// <summary>
        /// Backing cache for ButtonRevert.
        /// </summary>
        private static GUIStyle buttonRevert;

        /// <summary>
        /// 22 by 22 px icon button with normal and pressed textures.
        /// </summary>
        public static GUIStyle ButtonRevert => Get(ref buttonRevert, () => new GUIStyle
        {
            border = new RectOffset(4, 4, 4, 4),
            fixedWidth = 22f,
            fixedHeight = 22f,
            richText = false,
            normal =
            {
                background = BGBinaryResources.BGButtonRevert.Texture
            },
            active =
            {
                background = BGBinaryResources.BGButtonRevertPressed.Texture
            }
        });

        /// <summary>
        /// Backing cache for CellButtonInvalid.
        /// </summary>
        private static GUIStyle cellButtonInvalid;

        /// <summary>
        /// CellButton layout with dark red text, Color32 (107,0,6), that stays the same while
        /// pressed; only the texture changes on press.
        /// </summary>
        public static GUIStyle CellButtonInvalid => Get(ref cellButtonInvalid, () => new GUIStyle
        {
            padding = new RectOffset(8, 4, 4, 4),
            border = new RectOffset(8, 8, 8, 8),
            clipping = TextClipping.Clip,
            wordWrap = true,
            richText = false,
            normal =
            {
                background = BGBinaryResources.BGCellButtonInvalid.Texture,
                textColor = new Color32(107, 0, 6, byte.MaxValue)
            },
            active =
            {
                background = BGBinaryResources.BGCellButtonInvalidPressed.Texture,
                textColor = new Color32(107, 0, 6, byte.MaxValue)
            }
        });

        /// <summary>
        /// Backing cache for CellButtonInvalidLB.
        /// </summary>
        private static GUIStyle cellButtonInvalidLB;

        /// <summary>
        /// Same text colour and layout as CellButtonInvalid, with the InvalidLB textures.
        /// </summary>
        public static GUIStyle CellButtonInvalidLB => Get(ref cellButtonInvalidLB, () => new GUIStyle
        {
            padding = new RectOffset(8, 4, 4, 4),
            border = new RectOffset(8, 8, 8, 8),
            clipping = TextClipping.Clip,
            wordWrap = true,
            richText = false,
            normal =
            {
                background = BGBinaryResources.BGCellButtonInvalidLB.Texture,
                textColor = new Color32(107, 0, 6, byte.MaxValue)
            },
            active =
            {
                background = BGBinaryResources.BGCellButtonInvalidPressedLB.Texture,
                textColor = new Color32(107, 0, 6, byte.MaxValue)
            }
        });

        /// <summary>
        /// Backing cache for BatchWrite.
        /// </summary>
        private static GUIStyle batchWrite;

        /// <summary>
        /// 22 by 22 px icon button with normal and pressed textures.
        /// </summary>
        public static GUIStyle BatchWrite => Get(ref batchWrite, () => new GUIStyle
        {
            border = new RectOffset(4, 4, 4, 4),
            fixedWidth = 22f,
            fixedHeight = 22f,
            richText = false,
            normal =
            {
                background = BGBinaryResources.BGBatchWrite.Texture
            },
            active =
            {
                background = BGBinaryResources.BGBatchWritePressed.Texture
            }
        });

        /// <summary>
        /// Backing cache for ButtonBackground.
        /// </summary>
        private static GUIStyle buttonBackground;

        /// <summary>
        /// Background box with an 8 px unscaled border and 4 px padding, and no pressed state.
        /// </summary>
        public static GUIStyle ButtonBackground => Get(ref buttonBackground, () => new GUIStyle
        {
            border = new RectOffset(8, 8, 8, 8),
            padding = new RectOffset(4, 4, 4, 4),
            richText = false,
            normal =
            {
                background = BGBinaryResources.BGButtonBackground.Texture
            }
        });

        /// <summary>
        /// Backing cache for ButtonBackgroundLB.
        /// </summary>
        private static GUIStyle buttonBackgroundLB;

        /// <summary>
        /// Same as ButtonBackground with the BGButtonBackgroundLB texture.
        /// </summary>
        public static GUIStyle ButtonBackgroundLB => Get(ref buttonBackgroundLB, () => new GUIStyle
        {
            border = new RectOffset(8, 8, 8, 8),
            padding = new RectOffset(4, 4, 4, 4),
            richText = false,
            normal =
            {
                background = BGBinaryResources.BGButtonBackgroundLB.Texture
            }
        });

        /// <summary>
        /// Backing cache for Underscore.
        /// </summary>
        private static GUIStyle underscore;

        /// <summary>
        /// Line style with zero margin and padding. Border (0,0,0,4) keeps the bottom 4 px of the
        /// texture unscaled while the rest stretches, so a tall rect keeps the same bottom strip.
        /// </summary>
        public static GUIStyle Underscore => Get(ref underscore, () => new GUIStyle
        {
            margin = new RectOffset(0, 0, 0, 0),
            padding = new RectOffset(0, 0, 0, 0),
            border = new RectOffset(0, 0, 0, 4),
            richText = false,
            normal =
            {
                background = BGBinaryResources.BGUnderscore.Texture
            }
        });

        /// <summary>
        /// Backing cache for Border.
        /// </summary>
        private static GUIStyle border;

        /// <summary>
        /// Frame style with zero margin and padding and a 2 px unscaled border on each side, so
        /// only the middle of BGBorder stretches.
        /// </summary>
        public static GUIStyle Border => Get(ref border, () => new GUIStyle
        {
            margin = new RectOffset(0, 0, 0, 0),
            padding = new RectOffset(0, 0, 0, 0),
            border = new RectOffset(2, 2, 2, 2),
            richText = false,
            normal =
            {
                background = BGBinaryResources.BGBorder.Texture
            }
        });

        /// <summary>
        /// Backing cache for CellNoValue.
        /// </summary>
        private static GUIStyle cellNoValue;

        /// <summary>
        /// Like Cell but with 4 px bottom padding instead of 0 and no word wrap, so text stays on
        /// one line and is clipped. Active and focused use BGCellActive.
        /// </summary>
        public static GUIStyle CellNoValue => Get(ref cellNoValue, () => new GUIStyle
        {
            padding = new RectOffset(4, 4, 4, 4),
            border = new RectOffset(8, 8, 8, 8),
            clipping = TextClipping.Clip,
            richText = false,
            normal =
            {
                background = BGBinaryResources.BGCellNoValue.Texture
            },
            active =
            {
                background = BGBinaryResources.BGCellActive.Texture
            },
            focused =
            {
                background = BGBinaryResources.BGCellActive.Texture
            }
        });

        /// <summary>
        /// Backing cache for CellNoValueLB.
        /// </summary>
        private static GUIStyle cellNoValueLB;

        /// <summary>
        /// Same as CellNoValue with the BGCellNoValueLB normal texture.
        /// </summary>
        public static GUIStyle CellNoValueLB => Get(ref cellNoValueLB, () => new GUIStyle
        {
            padding = new RectOffset(4, 4, 4, 4),
            border = new RectOffset(8, 8, 8, 8),
            clipping = TextClipping.Clip,
            richText = false,
            normal =
            {
                background = BGBinaryResources.BGCellNoValueLB.Texture
            },
            active =
            {
                background = BGBinaryResources.BGCellActive.Texture
            },
            focused =
            {
                background = BGBinaryResources.BGCellActive.Texture
            }
        });

        /// <summary>
        /// Backing cache for CopyEnabled.
        /// </summary>
        private static GUIStyle copyEnabled;

        /// <summary>
        /// 22 by 22 px icon with only a normal texture. CopyDisabled is its alternate look.
        /// </summary>
        public static GUIStyle CopyEnabled => Get(ref copyEnabled, () => new GUIStyle
        {
            border = new RectOffset(4, 4, 4, 4),
            fixedWidth = 22f,
            fixedHeight = 22f,
            richText = false,
            normal =
            {
                background = BGBinaryResources.BGCopyEnabled.Texture
            }
        });

        /// <summary>
        /// Backing cache for CopyDisabled.
        /// </summary>
        private static GUIStyle copyDisabled;

        /// <summary>
        /// Same size and border as CopyEnabled with the BGCopyDisabled texture.
        /// </summary>
        public static GUIStyle CopyDisabled => Get(ref copyDisabled, () => new GUIStyle
        {
            border = new RectOffset(4, 4, 4, 4),
            fixedWidth = 22f,
            fixedHeight = 22f,
            richText = false,
            normal =
            {
                background = BGBinaryResources.BGCopyDisabled.Texture
            }
        });

        /// <summary>
        /// Backing cache for CopyIndicator.
        /// </summary>
        private static GUIStyle copyIndicator;

        /// <summary>
        /// Border (18,2,18,2) keeps an 18 by 18 px top-left corner of the texture unscaled, plus 2
        /// px on the right and bottom. On a 60 by 40 px rect the middle 40 by 20 px stretches.
        /// </summary>
        public static GUIStyle CopyIndicator => Get(ref copyIndicator, () => new GUIStyle
        {
            border = new RectOffset(18, 2, 18, 2),
            richText = false,
            normal =
            {
                background = BGBinaryResources.BGCopyIndicator.Texture
            }
        });

        /// <summary>
        /// Backing cache for PasteIndicator.
        /// </summary>
        private static GUIStyle pasteIndicator;

        /// <summary>
        /// Same unscaled 18 px top-left corner as CopyIndicator, with the BGPasteIndicator texture.
        /// </summary>
        public static GUIStyle PasteIndicator => Get(ref pasteIndicator, () => new GUIStyle
        {
            border = new RectOffset(18, 2, 18, 2),
            richText = false,
            normal =
            {
                background = BGBinaryResources.BGPasteIndicator.Texture
            }
        });

        /// <summary>
        /// Backing cache for CutIndicator.
        /// </summary>
        private static GUIStyle cutIndicator;

        /// <summary>
        /// Same border as CopyIndicator and PasteIndicator, with the BGCutIndicator texture.
        /// </summary>
        public static GUIStyle CutIndicator => Get(ref cutIndicator, () => new GUIStyle
        {
            border = new RectOffset(18, 2, 18, 2),
            richText = false,
            normal =
            {
                background = BGBinaryResources.BGCutIndicator.Texture
            }
        });

        /// <summary>
        /// Backing cache for CopyIndicator2.
        /// </summary>
        private static GUIStyle copyIndicator2;

        /// <summary>
        /// Plain 4 px border on all sides, unlike the 18 px corner of CopyIndicator.
        /// </summary>
        public static GUIStyle CopyIndicator2 => Get(ref copyIndicator2, () => new GUIStyle
        {
            border = new RectOffset(4, 4, 4, 4),
            richText = false,
            normal =
            {
                background = BGBinaryResources.BGCopyIndicator2.Texture
            }
        });

        /// <summary>
        /// Backing cache for PasteIndicator2.
        /// </summary>
        private static GUIStyle pasteIndicator2;

        /// <summary>
        /// Same 4 px border as CopyIndicator2 with the BGPasteIndicator2 texture.
        /// </summary>
        public static GUIStyle PasteIndicator2 => Get(ref pasteIndicator2, () => new GUIStyle
        {
            border = new RectOffset(4, 4, 4, 4),
            richText = false,
            normal =
            {
                background = BGBinaryResources.BGPasteIndicator2.Texture
            }
        });

        /// <summary>
        /// Backing cache for TransparentBox.
        /// </summary>
        private static GUIStyle transparentBox;

        /// <summary>
        /// Box with text in Color32 (16,61,72), a 4 px unscaled border and 4 px padding.
        /// </summary>
        public static GUIStyle TransparentBox => Get(ref transparentBox, () => new GUIStyle
        {
            padding = new RectOffset(4, 4, 4, 4),
            border = new RectOffset(4, 4, 4, 4),
            richText = false,
            normal =
            {
                textColor = new Color32(16, 61, 72, byte.MaxValue),
                background = BGBinaryResources.BGTransparentBox.Texture
            }
        });

        /// <summary>
        /// Backing cache for ButtonProtectionOn.
        /// </summary>
        private static GUIStyle buttonProtectionOn;

        /// <summary>
        /// 22 by 22 px button whose normal texture is BGProtectionOn and whose pressed texture is
        /// BGProtectionOff. While held it already shows the opposite look, the one
        /// ButtonProtectionOff uses as its normal texture.
        /// </summary>
        public static GUIStyle ButtonProtectionOn => Get(ref buttonProtectionOn, () => new GUIStyle
        {
            border = new RectOffset(4, 4, 4, 4),
            fixedWidth = 22f,
            fixedHeight = 22f,
            richText = false,
            normal =
            {
                background = BGBinaryResources.BGProtectionOn.Texture
            },
            active =
            {
                background = BGBinaryResources.BGProtectionOff.Texture
            }
        });

        /// <summary>
        /// Backing cache for ButtonProtectionOff.
        /// </summary>
        private static GUIStyle buttonProtectionOff;

        /// <summary>
        /// Mirror of ButtonProtectionOn: BGProtectionOff normally and BGProtectionOn while pressed.
        /// </summary>
        public static GUIStyle ButtonProtectionOff => Get(ref buttonProtectionOff, () => new GUIStyle
        {
            border = new RectOffset(4, 4, 4, 4),
            fixedWidth = 22f,
            fixedHeight = 22f,
            richText = false,
            normal =
            {
                background = BGBinaryResources.BGProtectionOff.Texture
            },
            active =
            {
                background = BGBinaryResources.BGProtectionOn.Texture
            }
        });

        /// <summary>
        /// Backing cache for ButtonProtectionAddOn.
        /// </summary>
        private static GUIStyle buttonProtectionAddOn;

        /// <summary>
        /// Same swap pattern as ButtonProtectionOn with the Add textures: On normally, Off while
        /// pressed.
        /// </summary>
        public static GUIStyle ButtonProtectionAddOn => Get(ref buttonProtectionAddOn, () => new GUIStyle
        {
            border = new RectOffset(4, 4, 4, 4),
            fixedWidth = 22f,
            fixedHeight = 22f,
            richText = false,
            normal =
            {
                background = BGBinaryResources.BGProtectionAddOn.Texture
            },
            active =
            {
                background = BGBinaryResources.BGProtectionAddOff.Texture
            }
        });

        /// <summary>
        /// Backing cache for ButtonProtectionAddOff.
        /// </summary>
        private static GUIStyle buttonProtectionAddOff;

        /// <summary>
        /// Mirror of ButtonProtectionAddOn: AddOff normally, AddOn while pressed.
        /// </summary>
        public static GUIStyle ButtonProtectionAddOff => Get(ref buttonProtectionAddOff, () => new GUIStyle
        {
            border = new RectOffset(4, 4, 4, 4),
            fixedWidth = 22f,
            fixedHeight = 22f,
            richText = false,
            normal =
            {
                background = BGBinaryResources.BGProtectionAddOff.Texture
            },
            active =
            {
                background = BGBinaryResources.BGProtectionAddOn.Texture
            }
        });

        /// <summary>
        /// Backing cache for ButtonProtectionRemoveOn.
        /// </summary>
        private static GUIStyle buttonProtectionRemoveOn;

        /// <summary>
        /// Shows BGProtectionRemoveOn normally and BGProtectionRemoveOff while pressed.
        /// </summary>
        public static GUIStyle ButtonProtectionRemoveOn => Get(ref buttonProtectionRemoveOn, () => new GUIStyle
        {
            border = new RectOffset(4, 4, 4, 4),
            fixedWidth = 22f,
            fixedHeight = 22f,
            richText = false,
            normal =
            {
                background = BGBinaryResources.BGProtectionRemoveOn.Texture
            },
            active =
            {
                background = BGBinaryResources.BGProtectionRemoveOff.Texture
            }
        });

        /// <summary>
        /// Backing cache for ButtonProtectionRemoveOff.
        /// </summary>
        private static GUIStyle buttonProtectionRemoveOff;

        /// <summary>
        /// Mirror of ButtonProtectionRemoveOn, with the textures reversed between the normal and
        /// pressed states.
        /// </summary>
        public static GUIStyle ButtonProtectionRemoveOff => Get(ref buttonProtectionRemoveOff, () => new GUIStyle
        {
            border = new RectOffset(4, 4, 4, 4),
            fixedWidth = 22f,
            fixedHeight = 22f,
            richText = false,
            normal =
            {
                background = BGBinaryResources.BGProtectionRemoveOff.Texture
            },
            active =
            {
                background = BGBinaryResources.BGProtectionRemoveOn.Texture
            }
        });

        /// <summary>
        /// Backing cache for ButtonProtectionClearOn.
        /// </summary>
        private static GUIStyle buttonProtectionClearOn;

        /// <summary>
        /// Shows BGProtectionClearOn normally and BGProtectionClearOff while pressed, following the
        /// other protection buttons.
        /// </summary>
        public static GUIStyle ButtonProtectionClearOn => Get(ref buttonProtectionClearOn, () => new GUIStyle
        {
            border = new RectOffset(4, 4, 4, 4),
            fixedWidth = 22f,
            fixedHeight = 22f,
            richText = false,
            normal =
            {
                background = BGBinaryResources.BGProtectionClearOn.Texture
            },
            active =
            {
                background = BGBinaryResources.BGProtectionClearOff.Texture
            }
        });

        /// <summary>
        /// Backing cache for ButtonProtectionClearOff.
        /// </summary>
        private static GUIStyle buttonProtectionClearOff;

        /// <summary>
        /// Mirror of ButtonProtectionClearOn; the last of the four On and Off pairs.
        /// </summary>
        public static GUIStyle ButtonProtectionClearOff => Get(ref buttonProtectionClearOff, () => new GUIStyle
        {
            border = new RectOffset(4, 4, 4, 4),
            fixedWidth = 22f,
            fixedHeight = 22f,
            richText = false,
            normal =
            {
                background = BGBinaryResources.BGProtectionClearOff.Texture
            },
            active =
            {
                background = BGBinaryResources.BGProtectionClearOn.Texture
            }
        });

        /// <summary>
        /// Backing cache for CellButtonWithArrow.
        /// </summary>
        private static GUIStyle cellButtonWithArrow;

        /// <summary>
        /// CellButton with border (8,10,8,8), so 10 px rather than 8 px of the texture's right side
        /// stays unscaled. Text colours match CellButton. Padding right is 4, so wrapped text can
        /// reach into that 10 px end.
        /// </summary>
        public static GUIStyle CellButtonWithArrow => Get(ref cellButtonWithArrow, () => new GUIStyle
        {
            padding = new RectOffset(8, 4, 4, 4),
            border = new RectOffset(8, 10, 8, 8),
            clipping = TextClipping.Clip,
            wordWrap = true,
            richText = false,
            normal =
            {
                background = BGBinaryResources.BGCellButtonWithArrow.Texture,
                textColor = new Color32(4, 86, 107, byte.MaxValue)
            },
            active =
            {
                background = BGBinaryResources.BGCellButtonWithArrowPressed.Texture,
                textColor = new Color32(117, 189, 206, byte.MaxValue)
            }
        });

        /// <summary>
        /// Backing cache for CellButtonWithArrowLB.
        /// </summary>
        private static GUIStyle cellButtonWithArrowLB;

        /// <summary>
        /// Same as CellButtonWithArrow with the WithArrowLB textures.
        /// </summary>
        public static GUIStyle CellButtonWithArrowLB => Get(ref cellButtonWithArrowLB, () => new GUIStyle
        {
            padding = new RectOffset(8, 4, 4, 4),
            border = new RectOffset(8, 10, 8, 8),
            clipping = TextClipping.Clip,
            wordWrap = true,
            richText = false,
            normal =
            {
                background = BGBinaryResources.BGCellButtonWithArrowLB.Texture,
                textColor = new Color32(4, 86, 107, byte.MaxValue)
            },
            active =
            {
                background = BGBinaryResources.BGCellButtonWithArrowPressedLB.Texture,
                textColor = new Color32(117, 189, 206, byte.MaxValue)
            }
        });

        /// <summary>
        /// Backing cache for CellButtonWithArrowInvalid.
        /// </summary>
        private static GUIStyle cellButtonWithArrowInvalid;

        /// <summary>
        /// CellButtonWithArrow layout with CellButtonInvalid's dark red text, unchanged while
        /// pressed.
        /// </summary>
        public static GUIStyle CellButtonWithArrowInvalid => Get(ref cellButtonWithArrowInvalid, () => new GUIStyle
        {
            padding = new RectOffset(8, 4, 4, 4),
            border = new RectOffset(8, 10, 8, 8),
            clipping = TextClipping.Clip,
            wordWrap = true,
            richText = false,
            normal =
            {
                background = BGBinaryResources.BGCellButtonWithArrowInvalid.Texture,
                textColor = new Color32(107, 0, 6, byte.MaxValue)
            },
            active =
            {
                background = BGBinaryResources.BGCellButtonWithArrowInvalidPressed.Texture,
                textColor = new Color32(107, 0, 6, byte.MaxValue)
            }
        });

        /// <summary>
        /// Backing cache for CellButtonWithArrowInvalidLB.
        /// </summary>
        private static GUIStyle cellButtonWithArrowInvalidLB;

        /// <summary>
        /// Same as CellButtonWithArrowInvalid with the InvalidLB textures.
        /// </summary>
        public static GUIStyle CellButtonWithArrowInvalidLB => Get(ref cellButtonWithArrowInvalidLB, () => new GUIStyle
        {
            padding = new RectOffset(8, 4, 4, 4),
            border = new RectOffset(8, 10, 8, 8),
            clipping = TextClipping.Clip,
            wordWrap = true,
            richText = false,
            normal =
            {
                background = BGBinaryResources.BGCellButtonWithArrowInvalidLB.Texture,
                textColor = new Color32(107, 0, 6, byte.MaxValue)
            },
            active =
            {
                background = BGBinaryResources.BGCellButtonWithArrowInvalidPressedLB.Texture,
                textColor = new Color32(107, 0, 6, byte.MaxValue)
            }
        });

        /// <summary>
        /// Backing cache for ButtonBack.
        /// </summary>
        private static GUIStyle buttonBack;

        /// <summary>
        /// Reuses Button's textures, but with 16 px horizontal padding, font size 11 and text in
        /// Color32 (48,82,99). No margin is set, so GUILayout uses GUIStyle's default margin
        /// instead of Button's 1 px.
        /// </summary>
        public static GUIStyle ButtonBack => Get(ref buttonBack, () => new GUIStyle
        {
            border = new RectOffset(4, 4, 4, 4),
            padding = new RectOffset(16, 16, 2, 3),
            alignment = TextAnchor.MiddleCenter,
            clipping = TextClipping.Clip,
            fontSize = 11,
            richText = false,
            normal =
            {
                background = BGBinaryResources.BGButton.Texture,
                textColor = new Color32(48, 82, 99, byte.MaxValue)
            },
            active =
            {
                background = BGBinaryResources.BGButtonPressed.Texture,
                textColor = new Color32(48, 82, 99, byte.MaxValue)
            }
        });

        /// <summary>
        /// Backing cache for ButtonFoldIn.
        /// </summary>
        private static GUIStyle buttonFoldIn;

        /// <summary>
        /// Only a texture. With no border, the whole BGFoldIn image scales to the rect it is drawn
        /// in.
        /// </summary>
        public static GUIStyle ButtonFoldIn => Get(ref buttonFoldIn, () => new GUIStyle
        {
            richText = false,
            normal =
            {
                background = BGBinaryResources.BGFoldIn.Texture
            }
        });

        /// <summary>
        /// Backing cache for ButtonFoldOut.
        /// </summary>
        private static GUIStyle buttonFoldOut;

        /// <summary>
        /// Counterpart of ButtonFoldIn with BGFoldOut, and likewise scaled whole.
        /// </summary>
        public static GUIStyle ButtonFoldOut => Get(ref buttonFoldOut, () => new GUIStyle
        {
            richText = false,
            normal =
            {
                background = BGBinaryResources.BGFoldOut.Texture
            }
        });

        /// <summary>
        /// Backing cache for CellEntityId.
        /// </summary>
        private static GUIStyle cellEntityId;

        /// <summary>
        /// CellButton layout with white text in both the normal and pressed states over the entity
        /// id textures.
        /// </summary>
        public static GUIStyle CellEntityId => Get(ref cellEntityId, () => new GUIStyle
        {
            padding = new RectOffset(8, 4, 4, 4),
            border = new RectOffset(8, 8, 8, 8),
            clipping = TextClipping.Clip,
            wordWrap = true,
            richText = false,
            normal =
            {
                background = BGBinaryResources.BGCellEntityId.Texture,
                textColor = Color.white
            },
            active =
            {
                background = BGBinaryResources.BGCellEntityIdPressed.Texture,
                textColor = Color.white
            }
        });

        /// <summary>
        /// Backing cache for ButtonGraphExpand.
        /// </summary>
        private static GUIStyle buttonGraphExpand;

        /// <summary>
        /// Icon button fixed at 18 by 18 px, smaller than the 22 px icons, with a pressed texture.
        /// </summary>
        public static GUIStyle ButtonGraphExpand => Get(ref buttonGraphExpand, () => new GUIStyle
        {
            border = new RectOffset(4, 4, 4, 4),
            fixedWidth = 18f,
            fixedHeight = 18f,
            richText = false,
            normal =
            {
                background = BGBinaryResources.BGGraphExpand.Texture
            },
            active =
            {
                background = BGBinaryResources.BGGraphExpandPressed.Texture
            }
        });

        /// <summary>
        /// Backing cache for ButtonGraphCollapse.
        /// </summary>
        private static GUIStyle buttonGraphCollapse;

        /// <summary>
        /// Same 18 by 18 px size as ButtonGraphExpand, so the two can replace each other in place.
        /// </summary>
        public static GUIStyle ButtonGraphCollapse => Get(ref buttonGraphCollapse, () => new GUIStyle
        {
            border = new RectOffset(4, 4, 4, 4),
            fixedWidth = 18f,
            fixedHeight = 18f,
            richText = false,
            normal =
            {
                background = BGBinaryResources.BGGraphCollapse.Texture
            },
            active =
            {
                background = BGBinaryResources.BGGraphCollapsePressed.Texture
            }
        });

        /// <summary>
        /// Backing cache for TabCompact.
        /// </summary>
        private static GUIStyle tabCompact;

        /// <summary>
        /// Compact bold tab with text in Color32 (102,144,165). Border (4,12,4,4) keeps the right
        /// 12 px unscaled, and padding right 12 keeps text out of it. The selected look comes from
        /// choosing TabCompactActive, not from an on state.
        /// </summary>
        public static GUIStyle TabCompact => Get(ref tabCompact, () => new GUIStyle
        {
            padding = new RectOffset(8, 12, 2, 2),
            border = new RectOffset(4, 12, 4, 4),
            fontStyle = FontStyle.Bold,
            richText = false,
            normal =
            {
                background = BGBinaryResources.BGTabCompact.Texture,
                textColor = new Color32(102, 144, 165, byte.MaxValue)
            }
        });

        /// <summary>
        /// Backing cache for TabCompactActive.
        /// </summary>
        private static GUIStyle tabCompactActive;

        /// <summary>
        /// Same padding, border and bold font as TabCompact, with white text and the Active
        /// texture, so switching between the two does not move the label.
        /// </summary>
        public static GUIStyle TabCompactActive => Get(ref tabCompactActive, () => new GUIStyle
        {
            padding = new RectOffset(8, 12, 2, 2),
            border = new RectOffset(4, 12, 4, 4),
            fontStyle = FontStyle.Bold,
            richText = false,
            normal =
            {
                background = BGBinaryResources.BGTabCompactActive.Texture,
                textColor = new Color32(255, 255, 255, byte.MaxValue)
            }
        });

        /// <summary>
        /// Backing cache for TabCompactBack.
        /// </summary>
        private static GUIStyle tabCompactBack;

        /// <summary>
        /// Strip behind the compact tabs. Border (2,2,0,2) leaves the top edge fully stretchable,
        /// and padding is 3 px on each side.
        /// </summary>
        public static GUIStyle TabCompactBack => Get(ref tabCompactBack, () => new GUIStyle
        {
            border = new RectOffset(2, 2, 0, 2),
            padding = new RectOffset(3, 3, 3, 3),
            richText = false,
            normal =
            {
                background = BGBinaryResources.BGTabCompactBack.Texture
            }
        });

        /// <summary>
        /// Backing cache for NavBack.
        /// </summary>
        private static GUIStyle navBack;

        /// <summary>
        /// Navigation button fixed at 18 px high with no fixed width. Border left 18 keeps an 18 px
        /// left end of the texture unscaled while the rest stretches to the width given.
        /// </summary>
        public static GUIStyle NavBack => Get(ref navBack, () => new GUIStyle
        {
            border = new RectOffset(18, 4, 4, 4),
            fixedHeight = 18f,
            richText = false,
            normal =
            {
                background = BGBinaryResources.BGNavBack.Texture
            },
            active =
            {
                background = BGBinaryResources.BGNavBackPressed.Texture
            }
        });

        /// <summary>
        /// Backing cache for NavForward.
        /// </summary>
        private static GUIStyle navForward;

        /// <summary>
        /// Mirror of NavBack: the unscaled 18 px end is on the right.
        /// </summary>
        public static GUIStyle NavForward => Get(ref navForward, () => new GUIStyle
        {
            border = new RectOffset(4, 18, 4, 4),
            fixedHeight = 18f,
            richText = false,
            normal =
            {
                background = BGBinaryResources.BGNavForward.Texture
            },
            active =
            {
                background = BGBinaryResources.BGNavForwardPressed.Texture
            }
        });

        /// <summary>
        /// Backing cache for NavMore.
        /// </summary>
        private static GUIStyle navMore;

        /// <summary>
        /// 18 px high button whose border (1,1,1,8) keeps the bottom 8 px of the texture unscaled.
        /// </summary>
        public static GUIStyle NavMore => Get(ref navMore, () => new GUIStyle
        {
            border = new RectOffset(1, 1, 1, 8),
            fixedHeight = 18f,
            richText = false,
            normal =
            {
                background = BGBinaryResources.BGNavMore.Texture
            },
            active =
            {
                background = BGBinaryResources.BGNavMorePressed.Texture
            }
        });
        #endregion

        #region Constructor/Init

        /// <summary>
        /// Lazily builds a cached style. The field comes in by ref, so a style built here is
        /// written straight back into the caller's static field and later reads skip the getter.
        /// Example: the first read of Cell finds null, runs the lambda, stores the result and
        /// returns it; every later read returns that same object. The getter's result is not
        /// checked, so a getter that returns null would be run again on the next read.
        /// </summary>
        public static GUIStyle Get(ref GUIStyle style, Func<GUIStyle> getter, bool noTexture = false)
        {
            // The null test comes first, and || stops at it, so style.normal is never read on a
            // null style. The second test relies on Unity's overloaded equality, which also treats
            // a destroyed Texture2D as null, so a style whose texture has gone is built again from
            // scratch. A style with no normal background must pass noTexture as true; otherwise
            // this test stays true and the getter runs on every read.
            if (style == null || (noTexture == false && style.normal.background == null))
                style = getter();

            // Returns the field's current value, the same reference now held in the caller's
            // static field.
            return style;
        }
        #endregion
    }
}
