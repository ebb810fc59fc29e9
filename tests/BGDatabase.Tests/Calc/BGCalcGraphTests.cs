/*
 * Builds calc graphs by hand and runs them against a new table in BGRepo.I holding rows a, b and c
 * with values 10, 20 and 30. A graph made with a result type starts with a start unit and a
 * set-result unit; ResultUnit and ResultInput find the latter so other units can feed it. Add runs
 * a unit's Init before adding it to the graph, and Run borrows a flow context from a pool, sets
 * the current row and returns the context even when execution throws.
 */
using System;
using BansheeGz.BGDatabase;
using Xunit;

namespace BGDatabase.Tests.Calc
{
    [Collection("Default repo")]
    public class BGCalcGraphTests
    {
        private readonly BGMetaEntity meta;
        private readonly BGFieldInt field;

        public BGCalcGraphTests()
        {
            meta = new BGMetaRow(BGRepo.I, "CalcTest" + Guid.NewGuid().ToString("N"));
            field = new BGFieldInt(meta, "value");
            foreach (var (name, value) in new[] { ("a", 10), ("b", 20), ("c", 30) })
            {
                var row = meta.NewEntity();
                row.Name = name;
                field[row.Index] = value;
            }
        }

        [Fact]
        public void ReadsRowByIndexAndTheCurrentRow()
        {
            var graph = BGCalcGraph.NewGraph(BGCalcTypeCodeRegistry.Int);
            // DbGet gives one output port per field of the table, found by the field id as a
            // string.
            var get = Add(graph, new BGCalcUnitDbGet(), unit => unit.Init(meta.Id));
            // Variable 1 picks how the row is found; by index with a default of 1 it reads row b,
            // giving 20.
            SetVar(get, 1, BGCalcUnitSourceEnum.Index);
            get.IndexInput.DefaultValue = 1;
            get.FindPort(field.Id.ToString()).Connect(ResultInput(graph));
            Assert.Equal(20, Run<int>(graph));

            // Switching to Entity reads the row wired from the current entity: running with
            // meta[2] gives c's 30.
            SetVar(get, 1, BGCalcUnitSourceEnum.Entity);
            Add(graph, new BGCalcUnitGetCurrentEntity()).OutValues[0].Connect(get.EntityInput);
            Assert.Equal(30, Run<int>(graph, meta[2]));
        }

        [Fact]
        public void CountsRows()
        {
            var graph = BGCalcGraph.NewGraph(BGCalcTypeCodeRegistry.Float);
            // The count is read on each run, so a new row raises it from 3 to 4.
            Add(graph, new BGCalcUnitDbCount(), unit => unit.Init(meta.Id)).OutValues[0].Connect(ResultInput(graph));
            Assert.Equal(3f, Run<float>(graph));
            meta.NewEntity();
            Assert.Equal(4f, Run<float>(graph));
        }

        [Fact]
        public void RunsControlFlowInOrderWithVariablesAndSetsRow()
        {
            var graph = BGCalcGraph.NewGraph(BGCalcTypeCodeRegistry.Int);
            var x = BGCalcVar.Create(graph, "x", BGCalcTypeCodeRegistry.Int);
            x.Value = 1;
            var literal = Add(graph, new BGCalcUnitLiteral(), unit => unit.Init(BGCalcTypeCodeRegistry.Int));
            // The literal's own variable 0 holds the value it outputs.
            literal.GetVars(false).Variables[0].Value = 5;
            var setVar = Add(graph, new BGCalcUnitSetVar(), unit => unit.Init(x.Id, x.TypeCode));
            literal.OutValues[0].Connect(setVar.InValues[0]);
            var set = Add(graph, new BGCalcUnitDbSet(), unit => unit.Init(meta.Id));
            // DbSet finds its row by name, here "b", and writes the value of x to it.
            SetVar(set, 1, BGCalcUnitSourceEnum.Name);
            set.NameInput.DefaultValue = "b";
            Add(graph, new BGCalcUnitGetVar(), unit => unit.Init(x.Id, x.TypeCode)).OutValues[0].Connect(set.FindPort(field.Id.ToString()));
            Add(graph, new BGCalcUnitGetVar(), unit => unit.Init(x.Id, x.TypeCode)).OutValues[0].Connect(ResultInput(graph));

            // Control runs Start, then SetVar (x becomes 5), then DbSet (b gets 5), then the
            // result, which reads x as 5.
            graph.StartUnit.OutControls[0].Connect(setVar.InControls[0]);
            setVar.OutControls[0].Connect(set.InControls[0]);
            set.OutControls[0].Connect(ResultUnit(graph).InControls[0]);

            Assert.Equal(5, Run<int>(graph));
            Assert.Equal(5, field[1]);
            Assert.Equal("b", meta[1].Name);
            // The run changed x only for itself: the variable's stored value stays 1.
            Assert.Equal(1, x.Value);
        }

        [Fact]
        public void CreatesAndDeletesRows()
        {
            var graph = BGCalcGraph.NewGraph(BGCalcTypeCodeRegistry.Get(typeof(BGEntity)));
            var create = Add(graph, new BGCalcUnitCreateEntity());
            create.InValues[0].DefaultValue = meta;
            create.OutValues[0].Connect(ResultInput(graph));
            graph.StartUnit.OutControls[0].Connect(create.InControls[0]);
            create.OutControls[0].Connect(ResultUnit(graph).InControls[0]);
            var created = Run<BGEntity>(graph);
            Assert.Equal(4, meta.CountEntities);
            // The new row is added at the end, index 3, and is the graph's result.
            Assert.Same(meta[3], created);

            graph = BGCalcGraph.NewGraph(null);
            var delete = Add(graph, new BGCalcUnitDeleteEntity());
            var first = meta[0];
            delete.InValues[0].DefaultValue = first;
            graph.StartUnit.OutControls[0].Connect(delete.InControls[0]);
            Assert.Null(Run<object>(graph));
            Assert.Equal(3, meta.CountEntities);
            // The graph has no result type and returns null; the deleted row leaves the table and
            // is marked deleted.
            Assert.True(first.IsDeleted);
        }

        [Fact]
        public void EnumLiteralAndCalledField()
        {
            var graph = BGCalcGraph.NewGraph(BGCalcTypeCodeRegistry.Get(typeof(DayOfWeek)));
            var literal = Add(graph, new BGCalcUnitEnumLiteral(), unit => unit.Init());
            // The enum literal takes the enum type by full name, then its value.
            SetVar(literal, BGCalcUnitEnumLiteral.TypeVarId, typeof(DayOfWeek).FullName);
            SetVar(literal, BGCalcUnitEnumLiteral.ValueVarId, DayOfWeek.Friday);
            literal.ResultPort.Connect(ResultInput(graph));
            Assert.Equal(DayOfWeek.Friday, Run<DayOfWeek>(graph));

            // The calc field's own graph returns the value of the row it is computed for.
            var calcField = new BGFieldCalcInt(meta, "calc") { Graph = BGCalcGraph.NewGraph(BGCalcTypeCodeRegistry.Int) };
            var get = Add(calcField.Graph, new BGCalcUnitDbGet(), unit => unit.Init(meta.Id));
            Add(calcField.Graph, new BGCalcUnitGetCurrentEntity()).OutValues[0].Connect(get.EntityInput);
            get.FindPort(field.Id.ToString()).Connect(ResultInput(calcField.Graph));

            graph = BGCalcGraph.NewGraph(BGCalcTypeCodeRegistry.Int);
            var call = Add(graph, new BGCalcUnitCallCalculated(), unit => unit.Init());
            // The call unit's variable 0 names the cell to compute, row a, giving 10; wiring the
            // current entity into its first input then picks the row instead, so meta[1] gives 20.
            SetVar(call, 0, new BGCalcCell(calcField, meta[0]));
            call.OutValues[0].Connect(ResultInput(graph));
            Assert.Equal(10, Run<int>(graph));
            Add(graph, new BGCalcUnitGetCurrentEntity()).OutValues[0].Connect(call.InValues[0]);
            Assert.Equal(20, Run<int>(graph, meta[1]));
        }

        [Fact]
        public void SavedGraphLoadsBackTheSame()
        {
            var graph = BGCalcGraph.NewGraph(BGCalcTypeCodeRegistry.String);
            // A public Color variable and a fractional position make the saved text cover
            // variables and float values.
            BGCalcVar.Create(graph, "v", BGCalcTypeCodeRegistry.Color).IsPublic = true;
            var get = Add(graph, new BGCalcUnitDbGet(), unit => unit.Init(meta.Id));
            get.Position = new UnityEngine.Vector2(10.5f, -3);
            SetVar(get, 1, BGCalcUnitSourceEnum.Name);
            get.NameInput.DefaultValue = "c";
            get.FindPort(field.Id.ToString()).Connect(ResultInput(graph));
            var text = graph.ToJsonString();

            var loaded = BGCalcGraph.ExistingGraph();
            loaded.FromJsonString(text);
            Assert.Equal(text, loaded.ToJsonString());
            Assert.Equal("30", Run<string>(loaded));
            // The loaded graph holds start, result and the DbGet unit, and its int 30 comes out as
            // the string "30".
            Assert.Equal(3, loaded.UnitsCount);

            // The binary form must load back to the same graph as the JSON text.
            loaded.FromBytes(new ArraySegment<byte>(graph.ToBytes()));
            Assert.Equal(text, loaded.ToJsonString());
        }

        [Fact]
        public void LoopStopsWithError()
        {
            var graph = BGCalcGraph.NewGraph(null);
            var x = BGCalcVar.Create(graph, "x", BGCalcTypeCodeRegistry.Int);
            var first = Add(graph, new BGCalcUnitSetVar(), unit => unit.Init(x.Id, x.TypeCode));
            var second = Add(graph, new BGCalcUnitSetVar(), unit => unit.Init(x.Id, x.TypeCode));
            graph.StartUnit.OutControls[0].Connect(first.InControls[0]);
            first.OutControls[0].Connect(second.InControls[0]);
            // The two units hand control to each other in a cycle; the run stops with a
            // BGException.
            second.OutControls[0].Connect(first.InControls[0]);
            Assert.Throws<BGException>(() => Run<object>(graph));
        }

        private static T Add<T>(BGCalcGraph graph, T unit, Action<T> init = null) where T : BGCalcUnitA
        {
            init?.Invoke(unit);
            graph.AddUnit(unit);
            return unit;
        }

        private static void SetVar(BGCalcUnitA unit, byte id, object value)
        {
            unit.GetVar(id).Value = value;
        }

        private static BGCalcUnitI ResultUnit(BGCalcGraph graph)
        {
            // Returns the first set-result unit found; a graph without one throws here.
            return graph.FindUnits(unit => unit is BGCalcUnitSetResult, null)[0];
        }

        private static BGCalcPortI ResultInput(BGCalcGraph graph)
        {
            return ResultUnit(graph).InValues[0];
        }

        private static T Run<T>(BGCalcGraph graph, BGEntity current = null)
        {
            var context = BGCalcFlowContext.Get();
            try
            {
                context.CurrentEntity = current;
                return graph.Execute<T>(context);
            }
            finally
            {
                // The context goes back to the pool even when Execute throws, as in the loop test.
                BGCalcFlowContext.Return(context);
            }
        }
    }
}
