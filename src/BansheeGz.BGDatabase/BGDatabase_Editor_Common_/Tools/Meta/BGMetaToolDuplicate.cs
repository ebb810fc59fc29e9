/*
 * Duplicates a row meta from a small popup. Run stores the meta and a suggested name. Gui, which
 * is drawn repeatedly, lets the user edit the name and the custom flag before pressing the button.
 */
namespace BansheeGz.BGDatabase.Editor
{
    public class BGMetaToolDuplicate : BGMetaToolA
    {
        public override string Name { get { return Resource.Editor_duplicateMeta; } }

        private string name;
        private BGMetaEntity meta;
        public override bool Comply(BGMetaEntity meta) { return meta is BGMetaRowContract; }
        private bool custom;

        public override void Run(BGMetaEntity meta, UnityEngine.Vector2 currentMousePosition)
        {
            this.meta = meta;
            // Reset on every Run, so input from an earlier popup does not carry over.
            name = this.meta.DuplicateMetaName();
            custom = false;
            BGPopup.Popup(Resource.Editor_duplicateMeta_popup, 320, 100, Gui, null, () => currentMousePosition);

            void Gui(BGPopup popup)
            {
                name = UnityEditor.EditorGUILayout.TextField(Resource.Editor_duplicateMeta_popup_name, name, BGStyle.Editor_textField);
                BGEditorUtility.Horizontal(() =>
                {
                    BGEditorUtility.Label(Resource.Editor_duplicateMeta_popup_custom, (int)UnityEditor.EditorGUIUtility.labelWidth);
                    custom = UnityEngine.GUILayout.Toggle(custom, Resource.ButtonYes, BGStyle.Editor_toggle);
                });

                BGEditorUtility.Horizontal(() =>
                {
                    UnityEngine.GUILayout.FlexibleSpace();
                    if (UnityEngine.GUILayout.Button(Resource.Editor_duplicateMeta, BGStyle.Button))
                    {
                        BGMetaEntity result = null;
                        // A true result from CatchException leaves the popup open for another try.
                        // Otherwise the popup closes and the structure view refreshes with the new
                        // meta.
                        if (BGEditorUtility.CatchException(() => result = ((BGMetaRowContract)this.meta).Duplicate(name, custom))) return;
                        popup.Close();

                        RefreshStructure(result);
                    }
                });
            }
        }
    }
}
