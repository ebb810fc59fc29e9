/*
 * Turns each variable declared on the context's graph into two node definitions for the search
 * window, a getter followed by a setter. Null is returned when there is no graph, no variable
 * container or no variables.
 */
using System;
using System.Collections.Generic;
using BansheeGz.BGDatabase;
// ReSharper disable once CheckNamespace
namespace BansheeGz.BGDatabase.Editor
{
    public class BGCalcCustomNodeProviderVariables : BGCalcCustomNodeProviderI
    {
        public IEnumerable<BGCalcUnitDefinition> GetDefinitions(BGCalcGraphViewContext context)
        {
            BGCalcVarContainer container = context.Graph?.GetVars(false);
            if (container == null) return null;
            List<BGCalcVar> variables = container.Variables;
            if (variables.Count == 0) return null;

            List<BGCalcUnitDefinition> result = new List<BGCalcUnitDefinition>();
            foreach (var variable in variables)
            {

                BGCalcUnitDefinition definition = BGCalcUnitDefinition.CreateDefinition(typeof(BGCalcUnitGetVar), E.Misc.get + variable.Name + E.Misc.of + variable.TypeCode.Name + E.Misc.vD);
                // Each closure captures the current loop variable, so every created unit is
                // initialised with that variable's id and type code.
                definition.CreateDelegate = () =>
                {
                    BGCalcUnitGetVar unit = new BGCalcUnitGetVar();
                    unit.Init(variable.Id, variable.TypeCode);
                    return unit;
                };

                result.Add(definition);
                // The setter label is built like the getter's, with different leading text, and
                // its unit is initialised with the same id and type code.
                definition = BGCalcUnitDefinition.CreateDefinition(typeof(BGCalcUnitSetVar), E.Misc.set + variable.Name + E.Misc.of + variable.TypeCode.Name + E.Misc.vD);
                definition.CreateDelegate = () =>
                {
                    BGCalcUnitSetVar unit = new BGCalcUnitSetVar();
                    unit.Init(variable.Id, variable.TypeCode);
                    return unit;
                };
                result.Add(definition);
            }

            return result;
        }

    }
}
