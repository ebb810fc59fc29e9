/*
 * Writes a graph to a JSON string with two arrays: the graph variables and the units. Units are
 * first collected in the order ForEachUnit yields them; that order gives each unit its index,
 * which links use to name their target unit. Each link is written from its single end as the port
 * id, the target unit's index and the target port id, and the loader rebuilds it by connecting
 * those two ports. Values are stored as the text each type code's ValueToString produces, and type
 * codes as registry keys.
 */
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace BansheeGz.BGDatabase
{
    /// <summary>
    /// Saves a graph as a JSON string: its variables, and its units (type, position, settings, inputs' default values,
    /// links kept by their single end as unit index and port id)
    /// </summary>
    public class BGCalcSaverString
    {
        private readonly BGCalcGraph graph;

        public BGCalcSaverString(BGCalcGraph graph)
        {
            this.graph = graph;
        }

        public string Save()
        {
            var vars = new JsonArray();
            foreach (var variable in graph.GetVars().Variables)
            {
                vars.Add(new JsonObject
                {
                    ["id"] = variable.Id,
                    ["name"] = variable.Name,
                    ["type"] = BGCalcTypeCodeRegistry.ToKey(variable.TypeCode),
                    ["public"] = variable.IsPublic,
                    ["value"] = variable.TypeCode.ValueToString(variable.Value)
                });
            }

            var units = new List<BGCalcUnitI>();
            graph.ForEachUnit(units.Add);
            var unitsJson = new JsonArray();
            foreach (var unit in units) unitsJson.Add(SaveUnit(unit, units));

            return new JsonObject { ["vars"] = vars, ["units"] = unitsJson }.ToJsonString();
        }

        private static JsonObject SaveUnit(BGCalcUnitI unit, List<BGCalcUnitI> units)
        {
            var vars = new JsonArray();
            var unitVars = unit.GetVars(false);
            // A unit with no settings container writes an empty vars array.
            if (unitVars != null)
            {
                foreach (var variable in unitVars.Variables)
                {
                    vars.Add(new JsonObject
                    {
                        ["id"] = variable.Id,
                        ["type"] = BGCalcTypeCodeRegistry.ToKey(variable.TypeCode),
                        ["value"] = variable.TypeCode.ValueToString(variable.Value)
                    });
                }
            }

            var defaults = new JsonObject();
            foreach (var input in unit.InValues)
            {
                // Only explicitly set defaults are written, keyed by input id; any other input
                // gets its type code's default again after loading.
                if (input.HasDefaultValue) defaults[input.Id] = input.TypeCode.ValueToString(input.DefaultValue);
            }

            var links = new JsonArray();
            foreach (var port in unit.Ports)
            {
                // Only single ends are written, each from its first link, so a link between a
                // value output and a value input is stored once, under the input.
                if (!port.IsSingle || !port.IsConnected) continue;
                var target = port.ConnectedPorts[0];
                links.Add(new JsonObject { ["port"] = port.Id, ["unit"] = units.IndexOf(target.Unit), ["to"] = target.Id });
            }

            return new JsonObject
            {
                ["type"] = unit.GetType().FullName,
                ["x"] = unit.Position.x,
                ["y"] = unit.Position.y,
                ["vars"] = vars,
                ["defaults"] = defaults,
                ["links"] = links
            };
        }
    }
}
