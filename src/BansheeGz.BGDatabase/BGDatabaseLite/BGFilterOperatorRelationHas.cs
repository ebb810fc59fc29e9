/*
 * A filter operator for multiple-relation fields that keeps entities whose related list contains
 * the entity the user chose. Its only state is the selected id, as in the single-relation
 * operator. The id is picked in a popup entity chooser and saved through ConfigToString and
 * ConfigFromString. GetError rejects other field types and an empty selection.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace BansheeGz.BGDatabase.Editor
{
  public class BGFilterOperatorRelationHas : BGFilterOperatorA
  {
    private BGId selectedId;

    public override string Name => va.apa.im();

    public override bool Support(BGField field) => field is BGFieldRelationMultipleContract;

    public override string GetError(BGFilterFunction function)
    {
      if (!(function.Field is BGFieldRelationMultipleContract))
        return va.apa.il();
      return !this.selectedId.IsEmpty ? (string) null : va.apa.iK();
    }

    public override List<BGEntity> Filter(List<BGEntity> entities, BGFilterFunction function)
    {
      BGFieldRelationMultipleContract field = function.Field as BGFieldRelationMultipleContract;
      if (field == null)
        return entities;
      // An empty selection turns the filter off, and a null or empty relation list never matches.
      return this.selectedId.IsEmpty ? entities : entities.FindAll((Predicate<BGEntity>) (entity =>
      {
        List<BGEntity> entityList = field[entity.Index];
        // The match succeeds when any related entity has the selected id, and duplicates in the
        // list do not change the result.
        return entityList != null && entityList.Count != 0 && entityList.FirstOrDefault<BGEntity>((Func<BGEntity, bool>) (other => other.Id == this.selectedId)) != null;
      }));
    }

    public override string ConfigToString() => this.selectedId.ToString();

    public override void ConfigFromString(string config) => this.selectedId = BGId.Parse(config);

    public override void Gui(BGFilterFunction filterFunction) => BGEditorUtility.Horizontal((Action) (() =>
    {
      BGEditorUtility.Label(va.apa.nV(), 120);
      BGFieldRelationMultipleContract field;
      if ((field = filterFunction.Field as BGFieldRelationMultipleContract) == null)
      {
        BGEditorUtility.Label(va.apa.il());
      }
      else
      {
        // The label is placeholder text until an id is selected; a stored id missing from the
        // related meta shows a different text instead of a name.
        string label = va.apa.nv();
        BGEntity bgEntity = (BGEntity) null;
        if (!this.selectedId.IsEmpty)
        {
          bgEntity = field.RelatedMeta.GetEntity(this.selectedId);
          label = bgEntity == null ? va.apa.nW() : BGEditorUtility.GetEntityName(bgEntity);
        }
        if (!BGEditorUtility.Button(label, 0))
          return;
        // The chooser comes from the manager registered for the related meta's type, and it starts
        // on the current entity when that entity still exists.
        BGMetaManagerA manager = BGMetaManagerA.GetManager(field.RelatedMeta.GetType());
        BGMetaManagerA.EntityChoser gui = manager.GetEntityChoser(field.RelatedMeta);
        if (bgEntity != null)
          gui.Selected = bgEntity;
        // OnSelect sets this flag and also stores the new id; the popup callback redraws the
        // chooser and closes the popup once the flag is true.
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
      // Uses the entity's name when the id resolves to an entity, and the raw id text otherwise.
      string str = this.selectedId.ToString();
      if (!this.selectedId.IsEmpty && function.Field is BGFieldRelationMultipleContract field)
      {
        BGEntity entity = field.RelatedMeta.GetEntity(this.selectedId);
        if (entity != null)
          str = BGEditorUtility.GetEntityName(entity);
      }
      return this.Name + va.apa.cA() + str;
    }
  }
}
