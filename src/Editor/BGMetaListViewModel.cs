using System;
using System.Collections.Generic;

namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>
    /// A named view of the table list (left panel of the Database tab): which tables it shows and in which order, the hidden ones,
    /// and whether they are shown as a list or as a tree with folders. Stored in the editor settings.
    /// </summary>
    [Serializable]
    public class BGMetaListViewModel : BGEditorSettingsI
    {
        public string Id;
        public string Name;
        public BGSettingsEditorModel.ViewModeEnum ViewMode;

        /// <summary>Table ids in their order, and separators (prefixed with BGMetaListItemRendererI.METAS_SEPARATOR)</summary>
        public List<string> Objects = new List<string>();

        /// <summary>Ids of the hidden tables</summary>
        public List<string> Hidden = new List<string>();

        /// <summary>Folders and order of the tree mode</summary>
        public BGTreeModelForGui Tree = new BGTreeModelForGui();

        /// <summary>View modes under the names of the list view</summary>
        public static class Mode
        {
            /// <summary>All the tables as a plain list</summary>
            public const BGSettingsEditorModel.ViewModeEnum Full = BGSettingsEditorModel.ViewModeEnum.List;
        }

        public bool IsHidden(BGMetaEntity meta)
        {
            return Hidden != null && Hidden.Contains(meta.Id.ToString());
        }

        /// <summary>Forgets the tables that were deleted</summary>
        public void BeforeSave()
        {
            Objects?.RemoveAll(IsDeletedMeta);
            Hidden?.RemoveAll(IsDeletedMeta);
            if (Tree == null) return;
            Tree.Order.RemoveAll(IsDeletedMeta);
            Tree.DeleteInStructure(node => IsDeletedMeta(node.Id));
            foreach (var node in Tree.Structure) node.ChildNodes.RemoveAll(IsDeletedMeta);
        }

        private bool IsDeletedMeta(string id)
        {
            if (string.IsNullOrEmpty(id) || !BGId.TryParse(id, out var metaId)) return false;
            if (Tree != null && Tree.UserNodes.Exists(node => metaId.IsEqual(node.Id))) return false;
            return !BGRepo.I.HasMeta(metaId);
        }
    }
}
