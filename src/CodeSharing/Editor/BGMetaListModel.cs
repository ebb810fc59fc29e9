/*
 * Builds the ordered rows of the meta list, meta rows and named separator rows, and writes edits
 * back to a saved BGMetaListViewModel. Without a saved model, every top-level meta becomes a row
 * and the list is sorted by the editor setting. With a saved model, the Objects strings are read
 * in order: meta ids become rows, strings starting with the separator prefix become separators,
 * and top-level metas not listed are appended at the end. Flush rebuilds Objects and Hidden from
 * the current rows and fires a settings change, and Get finds a meta row by id.
 */
using System;
using System.Collections.Generic;

namespace BansheeGz.BGDatabase.Editor
{
    [BGDoc(@"
    Model of <BGMetaEntity's> list for <BGListView> aka MetaList (for example at <BGSettingsWindowMetas> - top left list of <BGMetaEntity's>).
    ")]
    public partial class BGMetaListModel
    {
        [BGDoc(@"`True`, if model contains all the top <BGMetaEntityE>'s. That is, no explicit list of <BGMetaEntity's> was provided. In this case we simply display all top <BGMetaEntityE>'s.")]
        public bool IsDefault => model == null;
        
        [BGDoc(@"List of <BGMetaEntity's>")]
        public List<MetaListItemModel> Metas => metas;
        
        private readonly List<MetaListItemModel> metas = new List<MetaListItemModel>();
 
        [BGDoc(
            @"<BGMetaListViewModel> used to generate our `BGMetaListModel`. It is result of deserialization of <BGMetaList> - content of <BGMetaList.Objects> will be deserialized into `BGMetaListViewModel`))")]
        public BGMetaListViewModel Model => model;

        private readonly BGMetaListViewModel model;
        
        /// <summary>
        /// When set, hidden metas get no row, which also blocks Flush.
        /// </summary>
        private readonly bool skipHidden;
        /// <summary>
        /// The constructor calls this only for the default list. Alphabetical compares names
        /// ordinally, so "Zeta" sorts before "alpha". Physical orders by meta index, and any other
        /// setting leaves the order as built.
        /// </summary>
        public void Sort()
        {
            if (BGSettingsEditor.Model.MetasOrder == BGSettingsEditorModel.MetaOrderEnum.Alphabetical) metas.Sort((c, d) => string.CompareOrdinal(c.Meta.Name, d.Meta.Name));
            else if (BGSettingsEditor.Model.MetasOrder == BGSettingsEditorModel.MetaOrderEnum.Physical) metas.Sort((c, d) => c.Meta.Index.CompareTo(d.Meta.Index));
        }
        
        [BGDoc("")]
        public BGMetaListModel(BGMetaListViewModel model, bool skipHidden = false)
        {
            this.model = model;
            this.skipHidden = skipHidden;
            if(model == null)
            {
                // Default case: every top-level meta gets a row, with no separators and no hidden
                // flags.
                BGRepo.I.ForEachMeta(c => metas.Add(new MetaListItemModel(c)), BGMetaManagerA.IsTopLevel);
                Sort();
                return;
            }

            // Tracks metas already added, so a repeated id in Objects yields one row and the final
            // pass appends only unlisted metas.
            var setMetasIds = new HashSet<BGMetaEntity>();
            
            if (model.Objects !=null)
            {
                foreach (var id in model.Objects)
                {
                    if (string.IsNullOrEmpty(id)) continue;
                    var idCurrent = BGId.Parse(id);
                    // A string that does not parse to a non-empty id becomes a separator if it is
                    // at least two characters and starts with the prefix. Its name is everything
                    // after the first two characters, or empty when nothing follows; any other
                    // string is dropped.
                    if (!idCurrent.IsEmpty)
                    {
                        // Unknown ids, repeats, non-top-level metas and, with skipHidden, hidden
                        // metas produce no row.
                        var meta = BGRepo.I.GetMeta(idCurrent);
                        if (meta == null) continue;
                        if (setMetasIds.Contains(meta)) continue;
                        if (!BGMetaManagerA.IsTopLevel(meta)) continue;
                        var hidden = model.IsHidden(meta);
                        if (skipHidden && hidden) continue;
                        
                        setMetasIds.Add(meta);
                        metas.Add(new MetaListItemModel(meta){Hidden = hidden});
                    }else if (id.Length >= 2 && id.StartsWith(BGMetaListItemRendererI.METAS_SEPARATOR, StringComparison.Ordinal))
                    {
                        //separator
                        metas.Add(new MetaListItemModel(id.Length == 2 ? string.Empty : id.Substring(2)));
                    }
                }
            }
            //add all absent
            BGRepo.I.ForEachMeta(c => metas.Add(new MetaListItemModel(c)), c =>
            {
                // Appended metas keep repo order because Sort is not called here, and their Hidden
                // flag stays false even if the model lists them as hidden.
                if (!BGMetaManagerA.IsTopLevel(c) || setMetasIds.Contains(c)) return false;
                return !skipHidden || !model.IsHidden(c);
            });
        }

       
        public void Flush()
        {
            // A model built with skipHidden lacks its hidden rows, so writing it back would drop
            // them from Objects; Flush throws instead.
            if (skipHidden && !IsDefault) throw new Exception("Bureaucratic glitch: Can only flush model with full content of <BGMetaList>");
            if (IsDefault) return; 
            // Both lists are replaced outright, so the current row order, separators and hidden
            // flags are saved exactly as they stand.
            model.Objects = new List<string>();
            model.Hidden = new List<string>();
            foreach (var meta in metas)
            {
                if (meta.IsSeparator)
                {
                    // A separator named Enemies is saved as the prefix followed by Enemies, and an
                    // unnamed one as the prefix alone; the constructor reads either form back as a
                    // separator.
                    model.Objects.Add(meta.SeparatorNameForModel);
                    continue;
                }
               
                var id = meta.Meta.Id.ToString();
 
                model.Objects.Add(id);
                if (meta.Hidden) model.Hidden.Add(id);
            }
            BGSettingsEditor.FireChange();
        }

        [BGDoc("search list for <MetaListItemModel> with specified <BGId>")]
        public MetaListItemModel Get(BGId metaId)
        {
            // The separator check comes first because a separator's Meta is null; returns null
            // when no row matches.
            return Metas.Find(c => !c.IsSeparator && c.Meta.Id == metaId);
        }


        [BGDoc(@"Model of a single <BGMetaEntity> instance (line)")]
        public class MetaListItemModel : BGObject, BGListView<MetaListItemModel>.BGListViewItemSelectable
        {
            [BGDoc(@"Separator name - if `IsSeparator`=`true` (`Meta`=`null`)")]
            public string SeparatorName;

            [BGDoc(@"<BGMetaEntity> instance - if `IsSeparator`=`false`")]
            public readonly BGMetaEntity Meta;

            [BGDoc(@"`True` = <BGMetaEntity> is hidden from meta-x view.")]
            public bool Hidden;

            [BGDoc(@"`True`, if instance is a separator")]
            public bool IsSeparator => Meta == null;

            [BGDoc("")]
            public MetaListItemModel(BGMetaEntity meta) : base(meta.Id)
            {
                Meta = meta;
            }

            [BGDoc("")]
            public MetaListItemModel(string separatorName) : base(BGId.NewId)
            {
                SeparatorName = separatorName;
            }

            [BGDoc(@"<see cref=""SeparatorName""/> with separator prefix")]
            public string SeparatorNameForModel => SeparatorName != null
                ? BGMetaListItemRendererI.METAS_SEPARATOR + SeparatorName
                : BGMetaListItemRendererI.METAS_SEPARATOR;

            [BGDoc(
                @"Change hidden/not state. If instance is a separator then this leads to changes only in <SeparatorNameForModel>;otherwise both <BGMetaListViewModel> and <SeparatorNameForModel> will change. See also <BGMetaListViewModel.Hidden>")]
            public void SetHidden(bool hidden)
            {
                // Changes only this row's flag and signals a change; the model's Hidden list is
                // rewritten only when Flush runs.
                Hidden = hidden;
                BGSettingsEditor.FireChange();
            }

            /// <summary>
            /// Separator rows cannot be selected in the list view.
            /// </summary>
            public bool CanBeSelected(MetaListItemModel t) => !IsSeparator;
        }
    }
}
