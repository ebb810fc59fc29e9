/*
 * Checks relation fields: single and multiple relations to one table, relations spanning several
 * tables, relations through a view, and nested tables owned by a parent row. Each test links rows
 * and confirms that the links and field settings survive a save and load. It then deletes rows,
 * tables or related tables on the original repo and checks that each field reacts as its delete
 * mode requires.
 */
using System.Collections.Generic;
using BansheeGz.BGDatabase;
using Xunit;
using static BGDatabase.Tests.Fields.FieldTestUtil;

namespace BGDatabase.Tests.Fields
{
    public class RelationFieldTests
    {
        [Fact]
        public void RelationsToADeletedRowFollowTheDeleteMode()
        {
            var repo = new BGRepo();
            var items = new BGMetaRow(repo, "Items");
            var spells = new BGMetaRow(repo, "Spells");
            var heroes = new BGMetaRow(repo, "Heroes");
            var weapon = new BGFieldRelationSingle(heroes, "weapon", items);
            var bag = new BGFieldRelationMultiple(heroes, "bag", items) { AllowDuplicates = true };
            // favorite and known may point to rows of either Items or Spells, unlike weapon and
            // bag.
            var favorite = new BGFieldManyRelationsSingle(heroes, "favorite", new List<BGMetaEntity> { items, spells });
            var known = new BGFieldManyRelationsMultiple(heroes, "known", new List<BGMetaEntity> { items, spells });
            var loot = new BGMetaRow(repo, "Loot");
            var drop = new BGFieldRelationSingle(loot, "drop", items) { OnEntityDeleteMode = BGEntityDeleteRelationMode.DeleteRelation };
            // A relation needs a target table; a null one throws and leaves no field behind.
            Assert.Throws<BGException>(() => new BGFieldRelationSingle(heroes, "nothing", null));
            Assert.False(heroes.HasField("nothing"));

            var sword = items.NewEntity();
            var axe = items.NewEntity();
            var fireball = spells.NewEntity();
            var hero = heroes.NewEntity();
            weapon[hero.Index] = sword;
            bag[hero.Index] = new List<BGEntity> { sword, axe, sword };
            favorite[hero.Index] = fireball;
            known[hero.Index] = new List<BGEntity> { sword, fireball };
            drop[loot.NewEntity().Index] = sword;
            drop[loot.NewEntity().Index] = axe;
            // fireball is a Spells row, but weapon only accepts Items rows.
            Assert.Throws<BGException>(() => weapon[hero.Index] = fireball);
            // GetRelatedIn gives the rows whose weapon is sword; no hero points to axe.
            Assert.Equal(new List<BGEntity> { hero }, weapon.GetRelatedIn(sword.Id));
            Assert.Empty(weapon.GetRelatedIn(axe.Id));

            var loadedRepo = SaveAndLoad(repo);
            var loadedHero = loadedRepo.GetMeta("Heroes")[0];
            Assert.Equal(sword.Id, loadedHero.Get<BGEntity>("weapon").Id);
            Assert.Equal(new[] { sword.Id, axe.Id, sword.Id }, loadedHero.Get<List<BGEntity>>("bag").ConvertAll(e => e.Id));
            Assert.Equal(fireball.Id, loadedHero.Get<BGEntity>("favorite").Id);
            Assert.Equal(new[] { sword.Id, fireball.Id }, loadedHero.Get<List<BGEntity>>("known").ConvertAll(e => e.Id));
            Assert.True(Field<BGFieldRelationMultiple>(loadedRepo, "Heroes", "bag").AllowDuplicates);
            Assert.Equal(BGEntityDeleteRelationMode.DeleteRelation, Field<BGFieldRelationSingle>(loadedRepo, "Loot", "drop").OnEntityDeleteMode);

            // Deleting sword clears weapon, and bag drops both copies of sword but keeps axe.
            // known keeps fireball. The Loot row that dropped sword is itself deleted because drop
            // uses DeleteRelation, so the axe row moves to index 0.
            sword.Delete();
            Assert.Null(weapon[hero.Index]);
            Assert.Equal(new List<BGEntity> { axe }, bag[hero.Index]);
            Assert.Equal(new List<BGEntity> { fireball }, known[hero.Index]);
            Assert.Equal(1, loot.CountEntities);
            Assert.Equal(axe, drop[0]);

            bag[hero.Index] = new List<BGEntity> { axe, axe };
            // Turning duplicates off collapses the stored axe, axe to a single axe.
            bag.AllowDuplicates = false;
            Assert.Equal(new List<BGEntity> { axe }, bag[hero.Index]);
            // Removing Spells from known drops fireball from known only; favorite still holds it
            // until the Spells table is deleted.
            known.RemoveRelatedMeta(spells);
            Assert.Empty(known[hero.Index]);
            Assert.Equal(fireball, favorite[hero.Index]);
            spells.Delete();
            Assert.Null(favorite[hero.Index]);
            Assert.Equal(new List<BGMetaEntity> { items }, favorite.RelatedMetas);
        }

        [Fact]
        public void ViewRelationsPointToRowsOfTheViewsTables()
        {
            var repo = new BGRepo();
            var swords = new BGMetaRow(repo, "Swords");
            var bows = new BGMetaRow(repo, "Bows");
            var view = new BGMetaView(repo, "Weapons");
            view.Mappings.Add(swords.Id);
            view.Mappings.Add(bows.Id);
            var heroes = new BGMetaRow(repo, "Heroes");
            // RemoveEntity deletes the hero row whose weapon was deleted. spare, with the default
            // mode, only loses the deleted row from its list.
            var weapon = new BGFieldViewRelationSingle(heroes, "weapon", view) { OnEntityDeleteMode = BGEntityDeleteRelationMode.RemoveEntity };
            var spare = new BGFieldViewRelationMultiple(heroes, "spare", view);
            var bow = bows.NewEntity();
            var sword = swords.NewEntity();
            var archer = heroes.NewEntity();
            var knight = heroes.NewEntity();
            weapon[archer.Index] = bow;
            weapon[knight.Index] = sword;
            spare[knight.Index] = new List<BGEntity> { bow, sword };
            // RelatedMetas follows the order of the view's mappings, not the order in which rows
            // were made.
            Assert.Equal(new List<BGMetaEntity> { swords, bows }, weapon.RelatedMetas);

            var loaded = SaveAndLoad(repo);
            Assert.Equal(bow.Id, loaded.GetMeta("Heroes")[0].Get<BGEntity>("weapon").Id);
            Assert.Equal(view.Id, Field<BGFieldViewRelationMultiple>(loaded, "Heroes", "spare").View.Id);

            bow.Delete();
            Assert.Equal(new List<BGEntity> { knight }, heroes.EntitiesToList());
            Assert.Equal(new List<BGEntity> { sword }, spare[knight.Index]);
        }

        [Fact]
        public void NestedRowsBelongToTheirOwnerRow()
        {
            var repo = new BGRepo();
            var heroes = new BGMetaRow(repo, "Heroes");
            // Adding a nested field creates a nested table named after the field and owned by
            // heroes; its OwnerRelation ties each of its rows to one hero row.
            var skills = new BGFieldNested(heroes, "Skills");
            var nested = (BGMetaNestedContract)skills.NestedMeta;
            Assert.Equal("Skills", nested.Name);
            Assert.Same(heroes, nested.Owner);
            Assert.Same(heroes, nested.TopLevelOwner);
            Assert.True(BGMetaNested.IsNestedRelation(nested.OwnerRelation));
            var level = new BGFieldInt(nested, "level");

            var knight = heroes.NewEntity();
            var archer = heroes.NewEntity();
            // Makes three skills: rows 0 and 1 belong to knight and row 2 to archer, each with a
            // level equal to its index.
            foreach (var owner in new[] { knight, knight, archer })
            {
                var skill = nested.NewEntity();
                nested.OwnerRelation[skill.Index] = owner;
                level[skill.Index] = skill.Index;
            }
            Assert.Equal(2, skills[knight.Index].Count);
            Assert.Equal(knight, nested.GetOwner(nested[1]));
            Assert.Equal(new List<BGEntity> { nested[2] }, nested.GetNested(archer));

            var loaded = SaveAndLoad(repo);
            var loadedSkills = Field<BGFieldNested>(loaded, "Heroes", "Skills");
            Assert.Equal(new[] { 0, 1 }, loadedSkills[0].ConvertAll(skill => skill.Get<int>("level")));
            Assert.Equal(nested.OwnerRelationId, ((BGMetaNestedContract)loadedSkills.NestedMeta).OwnerRelationId);

            // Deleting knight also deletes its two skills, so archer's skill moves to index 0.
            knight.Delete();
            Assert.Equal(1, nested.CountEntities);
            Assert.Equal(archer, nested.GetOwner(nested[0]));
            // Deleting the nested field removes its nested table from the repo.
            skills.Delete();
            Assert.Null(repo.GetMeta("Skills"));
        }
    }
}
