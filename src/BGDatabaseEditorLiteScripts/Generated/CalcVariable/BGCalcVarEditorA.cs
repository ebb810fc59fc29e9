/*
 * Maps integer type codes to calculation-variable editors. The first Get call creates one instance
 * of every subclass found by BGUtil.GetAllSubTypes and caches it. Subclasses supply the code and
 * an IMGUI Edit; the add-handler members are optional hooks.
 */
using System;
using System.Collections.Generic;
using BansheeGz.BGDatabase;
using UnityEditor.UIElements;
using UnityEngine;
using UnityEngine.UIElements;

namespace BansheeGz.BGDatabase.Editor
{
  public abstract class BGCalcVarEditorA
  {
    private static readonly Dictionary<int, BGCalcVarEditorA> ourEditors = new Dictionary<int, BGCalcVarEditorA>();

    public static BGCalcVarEditorA Get(int typeCode)
    {
      // Subclasses need a parameterless constructor, and two subclasses sharing a TypeCode make
      // Add throw ArgumentException.
      if (ourEditors.Count == 0 )
      {
        foreach (var type in BGUtil.GetAllSubTypes(typeof(BGCalcVarEditorA)))
        {
          var editor = (BGCalcVarEditorA) Activator.CreateInstance(type);
          ourEditors.Add(editor.TypeCode, editor);
        }
      }

      return BGUtil.Get(ourEditors, typeCode);
    }

    public abstract void Edit(BGCalcVar variable, BGFieldViewContext options);

    public abstract int TypeCode { get; }

    public virtual bool CustomAddHandler => false;
    public virtual VarAddHandlerI VarAddHandler => null;

    public interface VarAddHandlerI
    {
      void Gui();
      void Create(BGCalcGraph graph, string newName);
    }
  }

  public class BGCalcVarEditorBool : BGCalcVarEditorA
  {
    public override int TypeCode => 2;

    public override void Edit(BGCalcVar variable, BGFieldViewContext ctx)
    {
      // The unboxing cast throws if Value is null or is not a bool.
      variable.Value = GUILayout.Toggle((bool) variable.Value, BGLocalizationDefaults.EmptyString,
        BGStyle.CellToggle, ctx.Options);
    }
  }
}
