/*
 * A filter operator for single-relation fields that keeps entities whose related entity is the one
 * the user chose. The chosen entity's id is the operator's only state. It is picked through an
 * entity-chooser popup in Gui and stored as text by ConfigToString and ConfigFromString. GetError
 * checks it and rejects other field types and an empty selection.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace BansheeGz.BGDatabase.Editor
{
  public class BGFilterOperatorRelationEqual : BGFilterOperatorA
  {
    private BGId selectedId;

    public override string Name => va.apa.iM();

    public override bool Support(BGField field) => field is BGFieldRelationSingleContract;

    public override string GetError(BGFilterFunction function)
    {
      if (!(function.Field is BGFieldRelationSingleContract))
        return va.apa.ij();
      return !this.selectedId.IsEmpty ? (string) null : va.apa.iK();
    }

    public override List<BGEntity> Filter(List<BGEntity> entities, BGFilterFunction function)
    {
      BGFieldRelationSingleContract field = function.Field as BGFieldRelationSingleContract;
      if (field == null)
        return entities;
      // With no selection the input list is returned unchanged; otherwise an entity is kept only
      // when its relation is set and points to the selected id.
      return this.selectedId.IsEmpty ? entities : entities.FindAll((Predicate<BGEntity>) (entity =>
      {
        BGEntity related = field[entity.Index];
        return related != null && related.Id == this.selectedId;
      }));
    }

    public override string ConfigToString() => this.selectedId.ToString();

    public override void ConfigFromString(string config) => this.selectedId = BGId.Parse(config);

    public override void Gui(BGFilterFunction filterFunction) => BGEditorUtility.Horizontal((Action) (() =>
    {
      BGEditorUtility.Label(va.apa.nV(), 120);
      BGFieldRelationSingleContract field;
      if ((field = filterFunction.Field as BGFieldRelationSingleContract) == null)
      {
        BGEditorUtility.Label(va.apa.ij());
      }
      else
      {
        // The button shows placeholder text when nothing is selected, another text when the stored
        // id no longer exists in the related meta, and the entity's name otherwise.
        string label = va.apa.nv();
        BGEntity bgEntity = (BGEntity) null;
        if (!this.selectedId.IsEmpty)
        {
          bgEntity = field.RelatedMeta.GetEntity(this.selectedId);
          label = bgEntity == null ? va.apa.nW() : BGEditorUtility.GetEntityName(bgEntity);
        }
        if (!BGEditorUtility.Button(label, 0))
          return;
        BGMetaManagerA manager = BGMetaManagerA.GetManager(field.RelatedMeta.GetType());
        BGMetaManagerA.EntityChoser gui = manager.GetEntityChoser(field.RelatedMeta);
        if (bgEntity != null)
          gui.Selected = bgEntity;
        // Both closures share this flag: the chooser's OnSelect sets it, and the popup callback,
        // run on each redraw, closes the popup once it is set.
        bool selected = false;
        gui.OnSelect = (Action<BGEntity>) (entity =>
        {
          this.selectedId = entity.Id;
          selected = true;
        });
        BGPopup.Popup(va.apa.cN(), 600f, 600f, (Action<BGPopup>) (popup =>
        {
          gui.Gui();
          if (selected)
            popup.Close();
        }));
      }
    }));

    public override string ToString(BGFilterFunction function)
    {
      // Falls back to the raw id text when the entity cannot be found or the field is not a single
      // relation.
      string str = this.selectedId.ToString();
      if (!this.selectedId.IsEmpty && function.Field is BGFieldRelationSingleContract field)
      {
        BGEntity entity = field.RelatedMeta.GetEntity(this.selectedId);
        if (entity != null)
          str = BGEditorUtility.GetEntityName(entity);
      }
      return this.Name + va.apa.cA() + str;
    }
  }
}
