/*
 * Turns a row meta into a nested meta, owned by the meta that one of its single-relation fields
 * points to. Gui lets the user pick that relation from the valid candidates and name the nested
 * field to add to the target. BeforeCopying checks the input and that every row has a referenced
 * owner, then saves ids. CopyToTemp rebuilds the meta and its nested descendants as nested metas
 * in a separate repo, deletes the original and adds the nested field to the target.
 * AfterRestoration then marks the chosen relation as a system field.
 */
namespace BansheeGz.BGDatabase.Editor
{
    public class BGMetaToolConvertRowToNested : BGMetaToolConvertA
    {
        private BGId metaId;
        /// <summary>
        /// The chosen relation, whose target becomes the owner meta. It is kept across redraws, so
        /// the popup remembers the choice.
        /// </summary>
        private BGFieldRelationSingleContract field;
        private string nestedMetaName;

        public override string Name { get { return Resource.Editor_metaMenu_convertRow2Nested; } }
        protected override string Description { get { return Resource.Editor_metaMenu_convertRow2Nested_tooltip; } }
        protected override UnityEngine.Vector2 Size { get { return new UnityEngine.Vector2(400, 160); } }

        public override bool Comply(BGMetaEntity meta) { return !meta.System && string.IsNullOrEmpty(meta.Addon) && meta is BGMetaRowContract; }
        protected override void Gui(BGMetaEntity meta)
        {
            BGEditorUtility.Label(Resource.Editor_metaMenu_convertNested2Row_meta + meta.Name);
            BGEditorUtility.Label(Resource.Editor_metaMenu_convertRow2Nested_field + (field == null ? Resource.Editor_metaMenu_convertRow2Nested_field_empty : field.To.Name));

            var fields = meta.FindFields(null, Match);
            if (fields.Count == 0)
            {
                BGEditorUtility.HelpBox(Resource.Editor_metaMenu_convertRow2Nested_problemFields, UnityEditor.MessageType.Warning);
                return;
            }

            // On the first draw no field is chosen yet, so the first candidate becomes the
            // selection.
            var currentIndex = 0;
            if (field != null)
            {
                var found = fields.FindIndex(f => f.Equals(field));
                if (found >= 0) currentIndex = found;
            }
            else field = (BGFieldRelationSingleContract)fields[0];

            var newIndex = UnityEditor.EditorGUILayout.Popup(new UnityEngine.GUIContent(Resource.Editor_metaMenu_convertRow2Nested_field_popup, Resource.Editor_metaMenu_convertRow2Nested_field_popup_tooltip), currentIndex, fields.ConvertAll(f => new UnityEngine.GUIContent(f.Name)).ToArray(), BGStyle.Editor_MiniPopup);
            if (newIndex != currentIndex) field = (BGFieldRelationSingleContract)fields[newIndex];

            BGEditorUtility.TextField(new UnityEngine.GUIContent(Resource.Editor_metaMenu_convertRow2Nested_name, Resource.Editor_metaMenu_convertRow2Nested_name_tooltip), nestedMetaName, t => nestedMetaName = t);

            // A candidate must be a user-made single relation to a different, non-system,
            // non-addon meta. If that meta is nested, its top owner must not be this meta, because
            // the new nesting would then loop back on itself.
            bool Match(BGField f) { return !f.System && string.IsNullOrEmpty(f.Addon) && f is BGFieldRelationSingleContract c && !c.To.Equals(meta) && !c.To.System && string.IsNullOrEmpty(c.To.Addon) && (!(c.To is BGMetaNestedContract nested) || GetTop(nested) != meta); }
        }
        /// <summary>
        /// Follows Owner links up to the first meta that is not nested. For a nested meta owned by
        /// a row meta, ring becomes 1 and the row meta is returned. After 10000 steps the chain is
        /// treated as a cycle and an exception is thrown.
        /// </summary>
        private BGMetaEntity GetTop(BGMetaNestedContract nested)
        {
            BGMetaEntity result = (BGMetaEntity)nested;
            var ring = 0;
            while (result is BGMetaNestedContract next)
            {
                if (++ring >= 10000) break;
                result = next.Owner;
            }

            if (ring == 10000) throw new System.Exception(string.Format(Resource.Editor_metaMenu_convertRow2Nested_ring, 10000));

            return result;
        }
        protected override void BeforeCopying(BGMetaEntity rootMeta)
        {
            if (field == null) throw new System.Exception(Resource.Editor_metaMenu_convertRow2Nested_noField);
            if (string.IsNullOrEmpty(nestedMetaName)) throw new System.Exception(Resource.Editor_metaMenu_convertRow2Nested_name_empty);
            var testName = BGMetaObject.CheckName(nestedMetaName);
            if (testName != null) throw new System.Exception(nestedMetaName + Resource.Editor_metaMenu_convertRow2Nested_name_wrong + testName);
            if (field.To.HasField(nestedMetaName)) throw new System.Exception(Resource.Editor_metaMenu_convertRow2Nested_name_exist + field.To.Name + Resource.Editor_metaMenu_convertRow2Nested_name_exist2 + nestedMetaName);
            // Each row must reference an owner row, because every row of a nested meta lives under
            // one. The first null value stops the run and reports that row's index.
            field.Meta.ForEachEntity(checkFieldValue);

            metaId = rootMeta.Id;
            fieldId = field.Id;

            void checkFieldValue(BGEntity entity) { if (field[entity.Index] == null) throw new System.Exception(string.Format(Resource.Editor_metaMenu_convertRow2Nested_noReferer, entity.Index, field.Name)); }
        }
        private BGMetaEntity fieldMeta;
        private BGId fieldId;
        protected override BGRepo CopyToTemp(BGMetaEntity rootMeta)
        {
            fieldMeta = field.To;

            var repo = new BGRepo();
            var tempFieldMeta = BGMetaEntity.Create(repo, typeof(BGMetaRow).FullName, fieldMeta.Id, fieldMeta.Name, new System.ArraySegment<byte>(new byte[0], 0, 0));
            // Keeps the root meta's id and settings. The JSON config names the chosen relation as
            // the owner relation, reusing its field id.
            var tempMeta = BGMetaEntity.Create(repo, typeof(BGMetaNested).FullName, metaId, rootMeta.Name,
                UnityEngine.JsonUtility.ToJson(new MetaJsonConfig { OwnerRelationId = field.Id.ToString() }), false, null,
                rootMeta.UniqueName, rootMeta.Singleton, rootMeta.EmptyName);
            // The new nested field on the target, with a fresh id and the user's name, linked to
            // the nested meta and its owner relation.
            var tempField = BGField.Create(tempFieldMeta, typeof(BGFieldNested).FullName, BGId.NewId, nestedMetaName,
                UnityEngine.JsonUtility.ToJson(new FieldJsonConfig { NestedMetaId = metaId.ToString(), OwnerRelationId = field.Id.ToString() }));
            rootMeta.CloneTo(new BGCloneContextMeta(repo) { TargetMeta = tempMeta, CustomConfig = tempMeta.ConfigToBytes() });
            // Each descendant nested meta is rebuilt with its own owner relation, so the hierarchy
            // below the root is kept.
            Iterate(rootMeta, false, m =>
            {
                var nested = (BGMetaNestedContract)m;
                var tempNested = BGMetaEntity.Create(repo, typeof(BGMetaNested).FullName, nested.Id, nested.Name,
                    UnityEngine.JsonUtility.ToJson(new MetaJsonConfig { OwnerRelationId = nested.OwnerRelation.Id.ToString() }), false, null,
                    nested.UniqueName, nested.Singleton, nested.EmptyName);
                nested.CloneTo(new BGCloneContextMeta(repo) { TargetMeta = tempNested, CustomConfig = tempNested.ConfigToBytes() });
            });
            // Removes the original from the live repo. The target meta then gets the nested field
            // directly, which is why RestorationMetaFilter skips the target.
            rootMeta.Delete();
            tempField.CloneTo(fieldMeta);
            return repo;
        }

        protected override bool RestorationMetaFilter(BGMetaEntity meta) { return meta.Id != fieldMeta.Id; }

        protected override void AfterRestoration(BGRepo repo)
        {
            var field = repo.GetMeta(metaId).GetField(fieldId);
            field.System = true;
        }


        /// <summary>
        /// Serialized by JsonUtility. The field names become the JSON keys of the meta and field
        /// configs.
        /// </summary>
        [System.Serializable]
        private struct MetaJsonConfig
        {
            public string OwnerRelationId;
        }
        [System.Serializable]
        private struct FieldJsonConfig
        {
            public string NestedMetaId, OwnerRelationId;
        }
    }
}
