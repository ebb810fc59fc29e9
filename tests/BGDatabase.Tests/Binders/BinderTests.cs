/*
 * Tests the binders that copy database values into a component and back. Each test gets two new
 * tables in the default repo BGRepo.I: Items, where row sword has a price of 15, and Heroes, whose
 * row hero points to sword through the single relation weapon. The tests cover a field binder
 * reaching price through that relation into a struct member, template and row binders, references
 * edited as serialized properties, and a database binder that finds its row from an id the
 * component holds.
 */
using System;
using System.Collections.Generic;
using BansheeGz.BGDatabase;
using UnityEditor;
using UnityEngine;
using Xunit;

namespace BGDatabase.Tests.Binders
{
    /// <summary>
    /// The tests use the shared BGRepo.I, so the class joins the xUnit collection named for it,
    /// whose tests never run in parallel with each other.
    /// </summary>
    [Collection("Default repo")]
    public class BinderTests
    {
        private readonly BGMetaEntity items;
        private readonly BGFieldInt price;
        private readonly BGMetaEntity heroes;
        private readonly BGFieldRelationSingle weapon;
        private readonly BGEntity sword;
        private readonly BGEntity hero;

        public BinderTests()
        {
            // xUnit builds a new instance for each test, and the repo keeps the tables of earlier
            // tests, so the GUID suffix keeps every table name unique.
            var suffix = Guid.NewGuid().ToString("N");
            items = new BGMetaRow(BGRepo.I, "Items" + suffix);
            price = new BGFieldInt(items, "price");
            sword = items.NewEntity();
            sword.Name = "sword";
            price[sword.Index] = 15;
            heroes = new BGMetaRow(BGRepo.I, "Heroes" + suffix);
            weapon = new BGFieldRelationSingle(heroes, "weapon", items);
            hero = heroes.NewEntity();
            weapon[hero.Index] = sword;
        }

        [Fact]
        public void FieldBinderWritesTheRelatedRowsValueAndReadsItBack()
        {
            var target = new GameObject("hero").AddComponent<BinderTestTarget>();
            var binder = target.gameObject.AddComponent<BGDataBinderFieldGo>();
            binder.TargetType = typeof(float);
            binder.Meta = heroes;
            binder.Entity = hero;
            // The field path starts at heroes, goes through weapon and ends at price, so the
            // binder reads sword's price from hero; the assert below checks its names come out as
            // "weapon.price".
            binder.FieldIdString = new BGDBField.FieldPath(price, new List<BGFieldRelationSingleContract> { weapon }).PathAsIds;
            binder.TargetComponent = target;
            // The value goes into the Power member of the stats struct; with TargetType float, the
            // int price 15 arrives as 15f.
            binder.Path = new List<BGDataBinderGoA.PathItem> { new BGDataBinderGoA.PathItem { Field = "stats" } };
            binder.TargetFieldName = "Power";

            Assert.Null(binder.Error);
            Assert.Equal("weapon.price", binder.FieldPath.PathAsNames);
            binder.Bind();
            Assert.Equal(15f, target.stats.Power);

            target.stats.Power = 40;
            // ReverseBind takes 40 from Power and writes it through the relation into sword's
            // price.
            binder.ReverseBind();
            Assert.Equal(40, price[sword.Index]);

            // With the relation cleared, Error reports the missing related row without a Bind
            // call; with IgnoreErrors set, Bind leaves Power at 40.
            weapon[hero.Index] = null;
            Assert.Equal("Related entity of weapon.price is not set", binder.Error);
            binder.IgnoreErrors = true;
            binder.Bind();
            Assert.Equal(40f, target.stats.Power);
        }

        [Fact]
        public void TemplateAndRowBindersFillTheComponent()
        {
            var target = new GameObject("sword").AddComponent<BinderTestTarget>();
            var template = target.gameObject.AddComponent<BGDataBinderTemplateGo>();
            // Each "{table.field.row}" is replaced by that cell's value: sword's price 15 gives
            // "15 coins".
            template.Template = "{" + items.Name + ".price.sword} coins";
            template.TargetComponent = target;
            template.TargetFieldName = "Title";
            template.IsTargetProperty = true;
            template.Bind();
            Assert.Equal("15 coins", target.Title);

            template.Template = "{" + items.Name + ".price.axe}";
            // A row name the table lacks puts the error in Error as soon as Template changes.
            Assert.Contains("row axe is not found", template.Error);

            var row = target.gameObject.AddComponent<BGDataBinderRowGo>();
            // The row binder's table is given as the two long halves of its Id; searching by name
            // on the GameObject "sword" must give the row sword.
            items.Id.ToLongKeys(out row.mWhatId1, out row.mWhatId2);
            row.searchType = BGDataBinderRowGo.SearchTypeEnum.Name;
            row.targetComponent = target;
            Assert.Same(sword, row.Entity);
            row.Bind();
            // Bind fills the component's price member with the row's price of 15.
            Assert.Equal(15, target.price);
        }

        [Fact]
        public void ReferencesEditedAsSerializedPropertiesResolve()
        {
            var target = new GameObject("refs").AddComponent<BinderTestTarget>();
            // Values set through the SerializedObject land in target's reference objects, which
            // the asserts then resolve to live objects.
            var serialized = new SerializedObject(target);
            var entityReference = serialized.FindProperty("entityReference");
            entityReference.FindPropertyRelative("metaId").stringValue = items.Id.ToString();
            entityReference.FindPropertyRelative("entityId").stringValue = sword.Id.ToString();
            var cell = serialized.FindProperty("cellReference");
            cell.FindPropertyRelative("metaId").stringValue = items.Id.ToString();
            cell.FindPropertyRelative("fieldId").stringValue = price.Id.ToString();
            cell.FindPropertyRelative(nameof(BGFieldReference.field)).stringValue = sword.Id.ToString();

            Assert.Same(sword, target.entityReference.Entity);
            Assert.Same(items, target.cellReference.Meta);
            Assert.Same(price, target.cellReference.Field);
            Assert.Same(sword, target.cellReference.Entity);
            // A reference with no ids set resolves to null.
            Assert.Null(new BGEntityReference().Entity);

            var view = target.viewEntityReference;
            var reference = serialized.FindProperty("viewEntityReference");
            // The view reference keeps each id as two longs, high and low, from ToLongKeys; view
            // was taken before the writes and still resolves to hero afterwards.
            heroes.Id.ToLongKeys(out var high, out var low);
            reference.FindPropertyRelative("metaIdHigh").longValue = high;
            reference.FindPropertyRelative("metaIdLow").longValue = low;
            hero.Id.ToLongKeys(out high, out low);
            reference.FindPropertyRelative("entityIdHigh").longValue = high;
            reference.FindPropertyRelative("entityIdLow").longValue = low;
            Assert.Same(hero, view.Entity);
        }

        [Fact]
        public void DatabaseBinderBindsObjectsHoldingARowId()
        {
            var target = new GameObject("held").AddComponent<BinderTestTarget>();
            target.bgId = sword.Id.ToString();
            // idField starts as null and goes to GetId by ref; GetId must read the id back from
            // the bgId string.
            System.Reflection.FieldInfo idField = null;
            Assert.Equal(sword.Id, BGDataBinderDatabaseGo.GetId(target, ref idField));

            // The database binder fills price from the row whose id the component holds.
            target.gameObject.AddComponent<BGDataBinderDatabaseGo>().Bind();
            Assert.Equal(15, target.price);
            // Destroying the GameObject keeps it out of the scene for later tests.
            UnityEngine.Object.DestroyImmediate(target.gameObject);
        }
    }
}
