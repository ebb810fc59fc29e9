/*
 * Draws the meta tree with fields included and adds a small preview square at the right end of
 * each colored field row. Previews are built only on repaint events. Solid-color fields get a 1x1
 * texture of their own color, cached per field Id together with the color it was made from. Every
 * other mode shares one translucent texture marked with a text label. Gui puts a toolbar of
 * expand, collapse and rebuild buttons above the base tree and rebuilds the tree when drawing it
 * throws.
 */
using System;
using System.Collections.Generic;
using UnityEditor;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
    public class BGColoringFieldTree : BGTreeViewMeta
    {
        /// <summary>
        /// Shared 1x1 texture for the non-solid modes, filled in through the ref passed to
        /// Texture1X1 and reused by every such row.
        /// </summary>
        private Texture2D tex;

        //колор провайдинг не требует текстуры, но здесь она нужна для превьюшки
        private readonly Dictionary<BGId, Tuple<Color, Texture2D>> textures = new Dictionary<BGId, Tuple<Color, Texture2D>>();

        public BGColoringFieldTree() : base(new TreeConfig{IncludeFields = true})
        {
        }

        protected override void ItemUi(BGMetaObject obj, GUIStyle guiStyle, bool isCurrent)
        {
            var inGuiStyle = isCurrent ? BGStyle.CellSelected : BGStyle.Cell;
            //для мета сущностей просто пишем имя
            if (obj is BGMetaEntity metaEntity)
            {
                GUILayout.Label(Resources.Entity+metaEntity.DisplayName+Resources.Colon+metaEntity.Name, inGuiStyle, GUILayout.ExpandWidth(true),
                    GUILayout.Height(BGEditorUtility.MinRowHeight));
                return;
            }

            var field = (BGField) obj;
            GUILayout.Label(Resources.Field + field.DisplayName + Resources.Colon + obj.Name, inGuiStyle, GUILayout.ExpandWidth(true),
                GUILayout.Height(BGEditorUtility.MinRowHeight));
            
            //готовим данные для превьюшки. Колор провайдер не ищем - он невидим
            if (BGEditorUtility.EventIsRepaint)
            {
                // Fields without a container or without their own setting get no preview square.
                var settings = BGColoringSettings.Model.GetFieldsSetting(field.MetaId);
                if (settings != null)
                {
                    var setting = settings.GetFieldSetting(field.Id);
                    if (setting != null)
                    {
                        Texture2D tex;
                        string label = null;
                        if (setting.Mode == BGColoringModelField.BGColoringModeEnum.SolidColor)
                        {
                             //кешируем текстуру и пересоздаем ее при смене цвета
                             if (textures.TryGetValue(field.Id, out var t))
                             {
                                 // The cached texture is reused only while its color still matches
                                 // the setting. When the color changes, the old texture is
                                 // destroyed before a new one replaces the entry, so stale
                                 // textures are not left behind.
                                 if (t.Item1 == setting.Color)
                                 {
                                     tex = t.Item2;
                                 }
                                 else
                                 {
                                     UnityEngine.Object.DestroyImmediate(t.Item2);
                                     tex = AddTexture(setting, field.Id);
                                 }
                             }
                             else tex = AddTexture(setting, field.Id);
                        }
                        //для всего остального текстура однопиксельная серая
                        else
                        {
                            // Black with alpha 0.2; the label drawn on top marks rows whose mode
                            // is not a solid color.
                            tex = BGEditorUtility.Texture1X1(ref this.tex, ()=>new Color(0,0,0,0.2f));
                            label = Resources.A;
                        }
                        // Must come right after the field label, because Ui places the square
                        // using GUILayoutUtility.GetLastRect.
                        Ui(tex, label);
                    }
                }
            }
        }

        private Texture2D AddTexture(BGColoringModelField setting, BGId key)
        {
            // The color is stored beside the texture so that the next repaint can tell whether the
            // texture is stale. The indexer overwrites any earlier entry for the key.
            var newTuple = Tuple.Create(setting.Color, BGEditorUtility.Texture1X1(setting.Color));
            textures[key] = newTuple;
            return newTuple.Item2;
        }

        public override void Gui()
        {
            BGEditorUtility.Horizontal(Gui1);
            try
            {
                base.Gui();
            }
            catch (ExitGUIException)
            {
                // ExitGUIException is how Unity aborts the current GUI pass, so it must propagate
                // unchanged.
                throw;
            }
            catch
            {
                // Any other failure while drawing rebuilds the tree and ends this pass, so the
                // next pass draws from rebuilt data.
                Rebuild();
                GUIUtility.ExitGUI();
            }
        }

        internal static void Ui(Texture2D tex, string label)
        {
            var lastRect = GUILayoutUtility.GetLastRect();
            // Builds a square one row high at the right edge of the last rect. For a row ending at
            // x=300 with a row height of 20, it spans x 280 to 300.
            var smallRect = new Rect(lastRect.xMax - BGEditorUtility.MinRowHeight, lastRect.y,
                BGEditorUtility.MinRowHeight, BGEditorUtility.MinRowHeight);
            GUI.DrawTexture(smallRect, tex, ScaleMode.StretchToFill);
            if (label!=null)GUI.Label(smallRect,label,new GUIStyle {fontSize = 18,
                normal = {textColor = Color.white}});
        }

        private void Gui1()
        {
            if (GUILayout.Button(Resources.Expand, BGStyle.Button))
            {
                foreach (var root in Roots)
                {
                    root.Collapsed = false;
                }
                // Only root nodes are touched. ExitGUI ends this pass right after they change, so
                // the tree is drawn with the new state on the next pass.
                GUIUtility.ExitGUI();
            }

            if (GUILayout.Button(Resources.Collapse, BGStyle.Button))
            {
                foreach (var root in Roots)
                {
                    root.Collapsed = true;
                }
                GUIUtility.ExitGUI();
            }

            if (GUILayout.Button(Resources.Rebuild, BGStyle.Button))
            {
                Rebuild();
            }
        }
    }
}
