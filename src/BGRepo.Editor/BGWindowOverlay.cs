using System;
using UnityEditor;
using UnityEngine;

#if UNITY_2019_1_OR_NEWER
using UnityEditor.UIElements;
using UnityEngine.UIElements;

#endif
using Object = UnityEngine.Object;

namespace BansheeGz.BGDatabase.Editor
{
    public class BGWindowOverlay
    {
        public enum WindowState
        {
            None,
            EnteringPlayMode,
            EnteringEditMode,
            BuildingPlayer,
            Loading,
            Saving
        }

        private WindowState state = WindowState.None;
        private readonly EditorWindow window;
        private static Texture2D texture;

        private static Texture2D Texture
        {
            get
            {
                return BGEditorUtility.Texture1X1(ref texture,
                    () => new Color(0, 0, 0, 0.5f));
            }
        }

        public WindowState State { get => state; set => state = value; }

        public BGWindowOverlay(EditorWindow window)
        {
            this.window = window;
        }

        public bool BeforeGui()
        {
            switch (state)
            {
                case WindowState.EnteringPlayMode:
                    DrawOverlay(BGRepoWindow.Overlay_EnteringPlayM);
                    break;
                case WindowState.EnteringEditMode:
                    DrawOverlay(BGRepoWindow.Overlay_EnteringEditM);
                    break;
                case WindowState.BuildingPlayer:
                    DrawOverlay(BGRepoWindow.Overlay_BuildingA);
                    break;
                default:
                    return false;
            }

            return true;
        }

        private void DrawOverlay(string label)
        {
            var rect = window.position;
            GUI.DrawTexture(new Rect(0f, 0f, rect.width, rect.height), Texture);

            var style = new GUIStyle
            {
                fontSize = 60,
                fontStyle = FontStyle.Bold,
                normal = {textColor = Color.white}
            };
            var size = style.CalcSize(new GUIContent(label));
            Vector2 position;
            if (rect.width <= size.x)
                position.x = 0f;
            else
                position.x = (rect.width - size.x) * 0.5f;

            if (rect.height <= size.y)
                position.y = 0f;
            else
                position.y = (rect.height - size.y) * 0.5f;

            GUI.Label(new Rect(position, size), label, style);
        }


        public void ShowSaveLoadState()
        {
            switch (state)
            {
                case WindowState.Loading:
                    DrawOverlay(BGRepoWindow.Overlay_Loading);
                    break;
                case WindowState.Saving:
                    DrawOverlay(BGRepoWindow.Overlay_Saving);
                    break;
            }
        }
    }
}
