/*
 * Turns a nested meta into an ordinary row meta. BeforeCopying saves the owner relation's id and
 * the meta's id, and AfterRestoration reads both, so BeforeCopying has to run first. CopyToTemp
 * builds a separate repo with a row meta that has the same id and name, clones the meta and its
 * descendants into it, and deletes the owner's nested field from the live repo. AfterRestoration
 * then finds the former owner relation field and keeps it or deletes it, as the user chose.
 */
namespace BansheeGz.BGDatabase.Editor
{
    public class BGMetaToolConvertNestedToRow : BGMetaToolConvertA
    {
        /// <summary>
        /// Picked in Gui. Keep leaves the former owner relation as a plain, non-system relation
        /// field, and Delete removes it.
        /// </summary>
        private ActionEnum action;
        private enum ActionEnum { Keep, Delete }

        private BGId id;
        private BGId metaId;

        public override string Name { get { return Resource.Editor_metaMenu_convertNested2Row; } }
        protected override string Description { get { return Resource.Editor_metaMenu_convertNested2Row_tooltip; } }
        protected override UnityEngine.Vector2 Size { get { return new UnityEngine.Vector2(400, 120); } }

        public override bool Comply(BGMetaEntity meta) { return !meta.System && string.IsNullOrEmpty(meta.Addon) && meta is BGMetaNestedContract; }
        protected override void Gui(BGMetaEntity meta)
        {
            BGEditorUtility.Label(Resource.Editor_metaMenu_convertNested2Row_meta + meta.Name);
            action = (ActionEnum)UnityEditor.EditorGUILayout.EnumPopup(new UnityEngine.GUIContent(Resource.Editor_metaMenu_convertNested2Row_action, Resource.Editor_metaMenu_convertNested2Row_action_tooltip + ((BGMetaNestedContract)meta).OwnerRelation.Name + Resource.Editor_metaMenu_convertNested2Row_action_tooltip2), action, BGStyle.Editor_MiniPopup);
        }
        protected override void BeforeCopying(BGMetaEntity rootMeta)
        {
            id = ((BGMetaNestedContract)rootMeta).OwnerRelation.Id;
            metaId = rootMeta.Id;
        }

        protected override BGRepo CopyToTemp(BGMetaEntity rootMeta)
        {
            // Finds the owner's nested field whose nested meta is this one, so that field can be
            // deleted once the copy is made.
            var field = ((BGMetaNestedContract)rootMeta).Owner.FindField(match);
            var repo = new BGRepo();
            var tempMeta = BGMetaEntity.Create(repo, typeof(BGMetaRow).FullName, rootMeta.Id, rootMeta.Name, new System.ArraySegment<byte>(new byte[0], 0, 0), false, null, rootMeta.UniqueName, rootMeta.Singleton, rootMeta.EmptyName);
            rootMeta.CloneTo(new BGCloneContextMeta(repo) { TargetMeta = tempMeta });
            Iterate(rootMeta, false, Action);
            field.Delete();
            return repo;

            bool match(BGField f) { return f is BGFieldNested nested && nested.NestedMeta.Equals(rootMeta); }
            void Action(BGMetaEntity m) { m.CloneTo(repo); }
        }

        protected override void AfterRestoration(BGRepo repo)
        {
            var field = repo.GetMeta(metaId).GetField(id);
            field.System = false;
            if (action == ActionEnum.Delete) field.Delete();
        }

    }
}
