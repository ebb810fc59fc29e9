/*
 * Keeps the editor's list of saved filter presets for one meta, identified by metaId, in
 * BGSettingsEditor.Model. The constructor calls Refresh, which rebuilds the list from stored JSON
 * strings and restores the active index. Callers change the list through Add and Remove, and Save
 * turns every preset back into JSON and writes the array.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace BansheeGz.BGDatabase.Editor
{
  public class BGEntityFilterPresets
  {
    private readonly BGId metaId;
    private readonly List<BGFilterFunctionRoot> presets = new List<BGFilterFunctionRoot>();
    private int presetIndex = -1;

    public BGFilterFunctionRoot Current
    {
      get
      {
        // Returns null when no preset is active or the index is outside the list, since
        // PresetIndex can be set to any value without checks.
        return this.presetIndex < 0 || this.presetIndex >= this.presets.Count ? (BGFilterFunctionRoot) null : this.presets[this.presetIndex];
      }
    }

    public List<BGFilterFunctionRoot> Presets => this.presets;

    public int PresetIndex
    {
      get => this.presetIndex;
      set => this.presetIndex = value;
    }

    public BGId MetaId => this.metaId;

    public int Count => this.presets.Count;

    public BGEntityFilterPresets(BGId metaId)
    {
      this.metaId = metaId;
      this.Refresh();
    }

    public BGFilterFunctionRoot Get(int index) => this.presets[index];

    public void Refresh()
    {
      this.presets.Clear();
      string[] filterPresets = BGSettingsEditor.Model.GetFilterPresets(this.metaId);
      if (filterPresets != null)
      {
        foreach (string json in filterPresets)
        {
          // A string that throws while parsing is dropped, so the list can hold fewer presets than
          // were stored.
          try
          {
            this.presets.Add(BGFilterFunctionRoot.FromJson(json, this.metaId));
          }
          catch
          {
          }
        }
      }
      // The stored active index is kept only if it points inside the rebuilt list; otherwise it
      // becomes -1, meaning none.
      this.presetIndex = BGSettingsEditor.Model.GetActiveFilterPreset(this.metaId);
      if (this.presetIndex >= 0)
      {
        if (this.presetIndex < this.presets.Count)
          return;
      }
      this.presetIndex = -1;
    }

    public void Save()
    {
      string[] presets = new string[this.presets.Count];
      for (int index = 0; index < this.presets.Count; ++index)
        presets[index] = this.presets[index].ToJson();
      BGSettingsEditor.Model.SetFilterPresets(this.metaId, presets);
    }

    public void Add(BGFilterFunctionRoot root) => this.presets.Add(root);

    public void Remove(int index) => this.presets.RemoveAt(index);
  }
}
