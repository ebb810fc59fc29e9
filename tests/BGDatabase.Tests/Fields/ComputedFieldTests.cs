/*
 * Checks fields whose values are computed, not stored: coded fields ask a delegate class, and
 * calculated fields run a graph. A row may hold its own delegate or variable values, which replace
 * the field's; without them the field's setting applies. Both kinds are read-only, and setting a
 * value throws BGException. Field settings and row overrides survive SaveAndLoad.
 */
using System;
using BansheeGz.BGDatabase;
using Xunit;
using static BGDatabase.Tests.Fields.FieldTestUtil;

namespace BGDatabase.Tests.Fields
{
    public class FieldTestTenTimesIndex : BGCodedFieldDelegateI<int>
    {
        public int Get(BGField field, BGEntity entity)
        {
            // Row 0 gives 0 and row 1 gives 10.
            return entity.Index * 10;
        }
    }

    public class FieldTestSeven : BGCodedFieldDelegateI<int>
    {
        public int Get(BGField field, BGEntity entity)
        {
            return 7;
        }
    }

    public class ComputedFieldTests
    {
        [Fact]
        public void CodedValuesComeFromTheRowsOrTheFieldsDelegate()
        {
            var repo = new BGRepo();
            var meta = new BGMetaRow(repo, "Coded");
            var field = new BGFieldCodedInt(meta, "coded", typeof(FieldTestTenTimesIndex));
            // With no delegate class, the coded string field reads null.
            var none = new BGFieldCodedString(meta, "none", null);
            meta.NewEntity();
            var second = meta.NewEntity();
            // Row 1 gets its own delegate and reads 7. Row 0 keeps the field's delegate: 0 * 10 =
            // 0.
            field.SetStoredValue(second.Index, new BGFieldCodedValue(field, second) { DelegateClass = typeof(FieldTestSeven).FullName });
            Assert.True(field.ReadOnly);
            Assert.Equal(0, field[0]);
            Assert.Equal(7, field[1]);
            Assert.Null(none[1]);
            Assert.IsType<FieldTestTenTimesIndex>(field.DelegateInstance);
            Assert.Throws<BGException>(() => field[0] = 1);

            var loaded = Field<BGFieldCodedInt>(SaveAndLoad(repo), "Coded", "coded");
            Assert.Equal(typeof(FieldTestTenTimesIndex).FullName, loaded.DelegateClass);
            Assert.Equal(7, loaded[1]);
            // After the field's delegate changes, row 0 follows it and reads 7.
            loaded.DelegateClass = typeof(FieldTestSeven).FullName;
            Assert.Equal(7, loaded[0]);
        }

        [Fact]
        public void CalculatedValuesRunTheRowsOrTheFieldsFormula()
        {
            var repo = new BGRepo();
            var meta = new BGMetaRow(repo, "Calc");
            var field = new BGFieldCalcInt(meta, "calc");
            var first = meta.NewEntity();
            var second = meta.NewEntity();
            // Before any graph is set, the calculated value is 0.
            Assert.Equal(0, field[first.Index]);

            // The graph's public variable x, default 1, feeds the result unit, so each row's
            // result is its x.
            var graph = BGCalcGraph.NewGraph(field.ResultCode);
            var x = BGCalcVar.Create(graph, "x", BGCalcTypeCodeRegistry.Int);
            x.IsPublic = true;
            x.Value = 1;
            var getX = new BGCalcUnitGetVar();
            getX.Init(x.Id, x.TypeCode);
            graph.AddUnit(getX);
            getX.OutValues[0].Connect(graph.FindUnits(unit => unit is BGCalcUnitSetResult, null)[0].InValues[0]);
            field.Graph = graph;
            // Row second overrides x with 7 while first keeps the default 1. The indexer takes a
            // row id as well as an index.
            var rowValue = new BGFieldCalcValue(field, second);
            field.SetStoredValue(second.Index, rowValue);
            rowValue.SetVar(x.Id, 7);
            Assert.Equal(1, field[first.Index]);
            Assert.Equal(7, field[second.Id]);

            var loaded = Field<BGFieldCalcInt>(SaveAndLoad(repo), "Calc", "calc");
            Assert.Equal(1, loaded[0]);
            Assert.Equal(7, loaded[1]);
            // Removing the only override leaves the row value empty, and the row falls back to the
            // default 1.
            loaded.GetStoredValue(1).RemoveVar(x.Id);
            Assert.True(loaded.GetStoredValue(1).IsEmpty);
            Assert.Equal(1, loaded[1]);
            Assert.Throws<BGException>(() => loaded[0] = 3);
        }
    }
}
