/*
 * Rebuilds a graph from the JSON written by BGCalcSaverString, all within one graph.Batch call: it
 * clears the graph, restores the graph variables, creates every unit, then applies the inputs'
 * default values and the links. Units are created in a first pass, because a link names its target
 * unit by its index in the units array, and that unit may come later in the array. Type codes are
 * rebuilt from their saved keys, and values are parsed back from text by the matching type code.
 */
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;
using UnityEngine;

namespace BansheeGz.BGDatabase
{
    /// <summary>Loads a graph saved by BGCalcSaverString, replacing its content</summary>
    public class BGCalcLoaderString
    {
        public void Load(BGCalcGraph graph, string content)
        {
            var root = JsonNode.Parse(content) ?? throw new BGException("Graph content is empty");
            graph.Batch(() =>
            {
                graph.Clear();
                var vars = graph.GetVars();
                foreach (var variable in root["vars"].AsArray())
                {
                    var typeCode = TypeCode(variable);
                    vars.Add(variable["id"].GetValue<byte>(), variable["name"].GetValue<string>(), typeCode, Value(variable, typeCode), variable["public"].GetValue<bool>());
                }

                var units = new List<BGCalcUnitI>();
                var unitsJson = root["units"].AsArray();
                // The units list keeps the JSON order, so index i here matches unitsJson[i] and
                // the unit indexes stored in links.
                foreach (var unitJson in unitsJson) units.Add(LoadUnit(graph, unitJson));

                for (var i = 0; i < units.Count; i++)
                {
                    var unit = units[i];
                    foreach (var entry in unitsJson[i]["defaults"].AsObject())
                    {
                        // Defaults for port ids the unit does not have, or for ports that are not
                        // value inputs, are skipped.
                        if (unit.FindPort(entry.Key) is BGCalcValueInputI input) input.DefaultValue = input.TypeCode.ValueFromString(entry.Value?.GetValue<string>());
                    }

                    foreach (var link in unitsJson[i]["links"].AsArray())
                    {
                        var port = unit.FindPort(link["port"].GetValue<string>());
                        var target = units[link["unit"].GetValue<int>()].FindPort(link["to"].GetValue<string>());
                        // Links are made with skipCheck, so the type check in CanConnectTo is not
                        // run; if either port cannot be found, the link is dropped.
                        if (port != null && target != null) port.Connect(target, true);
                    }
                }
            });
        }

        private static BGCalcUnitI LoadUnit(BGCalcGraph graph, JsonNode unitJson)
        {
            var typeName = unitJson["type"].GetValue<string>();
            var type = BGUtil.GetType(typeName) ?? throw new BGException("Unit type [{0}] is not found", typeName);
            // Activator.CreateInstance needs the unit type to have a public parameterless
            // constructor.
            var unit = (BGCalcUnitA)Activator.CreateInstance(type);
            unit.Position = new Vector2(unitJson["x"].GetValue<float>(), unitJson["y"].GetValue<float>());
            graph.AddUnit(unit);
            foreach (var variable in unitJson["vars"].AsArray())
            {
                var typeCode = TypeCode(variable);
                // Settings are restored here, before Load looks up ports for defaults and links,
                // because a unit's ports follow its settings.
                unit.GetVars(true).Set(variable["id"].GetValue<byte>(), typeCode, Value(variable, typeCode));
            }
            return unit;
        }

        private static BGCalcTypeCode TypeCode(JsonNode variable)
        {
            return BGCalcTypeCodeRegistry.FromKey(variable["type"].GetValue<string>());
        }

        private static object Value(JsonNode variable, BGCalcTypeCode typeCode)
        {
            // A missing value key gives null, and every ValueFromString shown returns null for
            // null.
            return typeCode.ValueFromString(variable["value"]?.GetValue<string>());
        }
    }
}
