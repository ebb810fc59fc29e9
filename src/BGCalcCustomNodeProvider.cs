/*
 * Builds the list of calculation-graph node definitions offered for database access.
 * GetDefinitions walks every meta through addFunDefinitions, which adds per-table Get and Count
 * nodes, plus a Set node when the graph context is a setters rule. Only in that context does
 * GetDefinitions then append the generic cell-setting and entity create and delete nodes. Each
 * per-table definition carries a delegate that builds its unit bound to that meta's Id.
 */
using System.Collections.Generic;
using BansheeGz.BGDatabase;
using UnityEditor;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
    public class BGCalcCustomNodeProviderDatabase : BGCalcCustomNodeProviderI
    {
        public IEnumerable<BGCalcUnitDefinition> GetDefinitions(BGCalcGraphViewContext context)
        {
            var graph = context.Graph;
            var ret = new List<BGCalcUnitDefinition>();

            BGRepo.I.ForEachMeta(b => addFunDefinitions(ret, b, graph, context));

            // Graphs that are not setter rules stop here, so they get only the per-meta Get and
            // Count entries.
            if (context.ContextType != BGCalcGraphTypeEnum.SettersRule) return ret;

            ret.Add(BGCalcUnitDefinition.CreateDefinition(typeof(BGCalcUnitCellSetValue), "Database/Cell/Set value"));
            ret.Add(BGCalcUnitDefinition.CreateDefinition(typeof(BGCalcUnitCellSetValue2), "Database/Cell/Set value 2"));

            ret.Add(BGCalcUnitDefinition.CreateDefinition(typeof(BGCalcUnitCreateEntity), "Database/Entities/Create"));
            ret.Add(BGCalcUnitDefinition.CreateDefinition(typeof(BGCalcUnitDeleteEntity), "Database/Entities/Delete"));

            return ret;
        }

        private static void addFunDefinitions(List<BGCalcUnitDefinition> definitions, BGMetaEntity meta,
            BGCalcGraph graph, BGCalcGraphViewContext context)
        {
            var definition = BGCalcUnitDefinition.CreateDefinition(typeof(BGCalcUnitDbGet),
                "Database/" + meta.Name +
                "/Get " + meta.Name + ".Field ..");
            // The delegate captures the meta parameter, so every node later created from this menu
            // entry is initialised with this table's Id.
            definition.CreateDelegate = () =>
            {
                var unit = new BGCalcUnitDbGet();
                unit.Init(meta.Id);
                return unit;
            };
            definitions.Add(definition);

            //setter only
            if (context.ContextType == BGCalcGraphTypeEnum.SettersRule)
            {
                definition = BGCalcUnitDefinition.CreateDefinition(typeof(BGCalcUnitDbSet),
                    "Database/" + meta.Name +
                    "/Set " + meta.Name + ".Field");
                definition.CreateDelegate = () =>
                {
                    var unit = new BGCalcUnitDbSet();
                    unit.Init(meta.Id);
                    return unit;
                };
                definitions.Add(definition);
            }

            //getter & setter
            definition = BGCalcUnitDefinition.CreateDefinition(typeof(BGCalcUnitDbCount),
                "Database/" + meta.Name +
                "/Count " + meta.Name + ".Field ..");
            definition.CreateDelegate = () =>
            {
                var unit = new BGCalcUnitDbCount();
                unit.Init(meta.Id);
                return unit;
            };
            definitions.Add(definition);
        }
    }
}
