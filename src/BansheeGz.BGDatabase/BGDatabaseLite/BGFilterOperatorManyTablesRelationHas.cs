using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace BansheeGz.BGDatabase.Editor
{
  /// <summary>
  /// Keeps rows whose many-tables relation list contains the selected row reference, which can
  /// point into any related table.
  /// </summary>
  public class BGFilterOperatorManyTablesRelationHas : BGFilterOperatorA
  {
    private BGRowRef selectedRef;

    public override string Name => va.apa.iL();

    public override bool Support(BGField field) => field is BGFieldManyRelationsMultiple;

    public override string GetError(BGFilterFunction function)
    {
      if (!(function.Field is BGFieldManyRelationsMultiple))
        return va.apa.il();
      // The field type is checked first, so a wrong field reports that error before a missing
      // selection.
      return selectedRef.IsEmpty ? va.apa.iK() : (string) null;
    }

    public override List<BGEntity> Filter(List<BGEntity> entities, BGFilterFunction function)
    {
      BGFieldManyRelationsMultiple field = function.Field as BGFieldManyRelationsMultiple;
      if (field == null)
        return entities;
      // With nothing selected, the input list itself is returned unfiltered.
      return this.selectedRef.IsEmpty ? entities : entities.FindAll((Predicate<BGEntity>) (o =>
      {
        List<BGEntity> entityList = (List<BGEntity>) field[o.Index];
        // A null or empty relation list never matches; one matching reference is enough.
        return entityList != null && entityList.Count != 0 && entityList.FirstOrDefault<BGEntity>((Func<BGEntity, bool>) (other => this.selectedRef.IsMatch(other))) != null;
      }));
    }

    public override string ConfigToString() => this.selectedRef.IsEmpty ? va.apa.K() : this.selectedRef.ToString();

    public override void ConfigFromString(string config)
    {
      // Reset first, so a null or empty config clears the selection instead of keeping the
      // previous one.
      this.selectedRef = BGRowRef.Empty;
      if (string.IsNullOrEmpty(config))
        return;
      this.selectedRef = new BGRowRef(config);
    }

    public override void Gui(BGFilterFunction filterFunction) => BGEditorUtility.Horizontal((Action) (() =>
    {
      BGEditorUtility.Label(va.apa.nV(), 120);
      if (!(filterFunction.Field is BGFieldManyRelationsMultiple field))
      {
        BGEditorUtility.Label(va.apa.il());
      }
      else
      {
        BGEntity entity = this.selectedRef.GetEntity(field.Repo);
        string label = entity == null ? va.apa.nW() : BGEditorUtility.GetEntityName(entity);
        if (!BGEditorUtility.Button(label, 0))
          return;
        // The chooser offers only tables this field relates to; choosing nothing clears the
        // selection.
        BGMetaManagerA.SelectEntity((Action<BGEntity>) (found => this.selectedRef = found == null ? BGRowRef.Empty : new BGRowRef(found.MetaId, found.Id)), new Predicate<BGMetaEntity>(((BGFieldRelationMA<List<BGEntity>, List<BGRowRef>>) field).RelatedMetas.Contains));
      }
    }));

    public override string ToString(BGFilterFunction function)
    {
      // Falls back to the reference's own text when the row can't be found in the repo.
      string str = this.selectedRef.IsEmpty ? va.apa.ik() : this.selectedRef.ToString(function.Field?.Repo);
      if (!this.selectedRef.IsEmpty && function.Field is BGFieldManyRelationsMultiple field)
      {
        BGEntity entity = this.selectedRef.GetEntity(field.Repo);
        if (entity != null)
          str = BGEditorUtility.GetEntityName(entity);
      }
      return this.Name + va.apa.cA() + str;
    }
  }
}
