/*
 * Defines the source and target types the tests copy between, then checks each public call once:
 * merging into one value, one item per input, merging by an index property, the two
 * PropertyTranspose calls, and both mapper kinds. Point is a struct, so each call is also checked
 * with a value type as its target.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace ObjectTransposeApi.Tests {
    public enum Color { Red, Green, Blue }

    public class Item {
        public int Id { get; set; }
        public string A { get; set; }
        public string B { get; set; }
    }

    public class SourceItem {
        public int Id { get; set; }
        public string A { get; set; }
        public string B { get; set; }
    }

    public struct Point {
        public int Id { get; set; }
        public string Name { get; set; }
    }

    public class Inner {
        public long X { get; set; }
    }

    public class Target {
        public string Name { get; set; }
        public bool Flag { get; set; }
        public long Num { get; set; }
        public int Big { get; set; }
        public byte Small { get; set; }
        public Color Color { get; set; }
        public Inner Inner { get; set; }
        public List<Item> Items { get; set; }
    }

    /// <summary>
    /// One test for each public call of the library.
    /// </summary>
    public class PublicCallTests {
        [Fact]
        public void ObjectToValueMergesEveryItemIntoOne() {
            // Later items overwrite earlier ones, so Name ends as b. Flag keeps true from the
            // first item because the third item has no Flag, and the null item is skipped.
            Target target = ObjectToValue.Copy<Target> (new object[] {new {Name = "a", Flag = true}, null, new {Name = "b"}});
            Assert.Equal ("b", target.Name);
            Assert.True (target.Flag);
            Assert.False (ObjectToValue.Copy<Target> (new {Flag = (bool?)false}).Flag);
            Assert.Equal ("p", ObjectToValue.Copy<Point> (new {Name = "p"}).Name);
        }

        [Fact]
        public void ObjectToListMakesOneItemPerInput() {
            // The null input yields no item, so the result holds two Targets in input order.
            List<Target> targets = ObjectToList.Copy<Target> (new object[] {new {Name = "a"}, null, new {Name = "b"}});
            Assert.Equal (new[] {"a", "b"}, targets.Select (value => value.Name));
            Assert.Equal ("p", ObjectToList.Copy<Point> (new {Name = "p"})[0].Name);
        }

        [Fact]
        public void ObjectToIndexedListMergesItemsThatShareAnIndexValue() {
            // The second item with Id 1 adds B=b1 to the first item's A=a1. Id 2 stands alone, and
            // Id 1 comes first, as in the input.
            List<Item> items = ObjectToIndexedList.Copy<Item> (new object[] {
                new Item {Id = 1, A = "a1"}, new Item {Id = 1, B = "b1"}, new Item {Id = 2, A = "a2"}}, "Id");
            Assert.Equal (2, items.Count);
            Assert.Equal ((1, "a1", "b1"), (items[0].Id, items[0].A, items[0].B));
            Assert.Equal ((2, "a2", (string)null), (items[1].Id, items[1].A, items[1].B));
            // The second Point holds only Id, so it merges into the first without clearing Name,
            // which leaves one Point (1, p).
            List<Point> points = ObjectToIndexedList.Copy<Point> (new object[] {new {Id = 1, Name = "p"}, new {Id = 1}}, "Id");
            Assert.Equal ((1, "p"), (points.Single ().Id, points[0].Name));
        }

        [Fact]
        public void PropertyTransposeToValueCopiesBoolsAsTheyAre() {
            Target target = PropertyTranspose.ToValue<Target> (new {Name = "n", Flag = false});
            Assert.Equal ("n", target.Name);
            Assert.False (target.Flag);
            // The null element is ignored, so Flag comes from the first element.
            Assert.True (PropertyTranspose.ToValue<Target> (new object[] {new {Flag = true}, null}).Flag);
            Assert.Equal ("p", PropertyTranspose.ToValue<Point> (new {Name = "p"}).Name);
        }

        [Fact]
        public void PropertyTransposeToCollectionMakesOneElementPerInput() {
            // A false Flag is kept for each element, and the null input adds no element, so two
            // remain.
            Target[] targets = PropertyTranspose.ToCollection<Target> (new object[] {
                new {Name = "a", Flag = false}, null, new {Name = "b", Flag = true}});
            Assert.Equal (new[] {"a", "b"}, targets.Select (value => value.Name));
            Assert.Equal (new[] {false, true}, targets.Select (value => value.Flag));
            Assert.Equal ("p", PropertyTranspose.ToCollection<Point> (new {Name = "p"})[0].Name);
        }

        [Fact]
        public void PropertyMapperFeedsADifferentlyNamedProperty() {
            var source = new {Id = 1, Title = "t"};
            // The first argument names the target property, and the second names the source
            // property that fills it.
            var mapper = new PropertyMapper ("A", "Title");
            Assert.Equal ("t", ObjectToValue.Copy<Item> (source, mapper).A);
            Assert.Equal ("t", ObjectToList.Copy<Item> (source, mapper)[0].A);
            // The indexed call takes the name of the index property before the mapper.
            Assert.Equal ("t", ObjectToIndexedList.Copy<Item> (source, "Id", mapper)[0].A);
            Assert.Equal ("t", PropertyTranspose.ToValue<Item> (source, mapper).A);
            Assert.Equal ("t", PropertyTranspose.ToCollection<Item> (source, mapper)[0].A);
        }

        [Fact]
        public void IndexMapperMergesNestedItemsByKey() {
            var source = new {Name = "n", Items = new List<SourceItem> {
                new SourceItem {Id = 1, A = "a"}, new SourceItem {Id = 1, B = "b"}, new SourceItem {Id = 2, A = "c"}}};
            // The lists under Items are merged by Id, so three source items become two. Id 1 takes
            // A from one item and B from another.
            var mapper = new IndexMapper ("Items", "Id");
            // The same source goes through three calls, and each result must show the same merge.
            foreach (Target target in new[] {ObjectToValue.Copy<Target> (source, mapper),
                ObjectToList.Copy<Target> (source, mapper)[0], ObjectToIndexedList.Copy<Target> (source, "Name", mapper)[0]}) {
                Assert.Equal (2, target.Items.Count);
                Assert.Equal ((1, "a", "b"), (target.Items[0].Id, target.Items[0].A, target.Items[0].B));
                Assert.Equal ((2, "c", (string)null), (target.Items[1].Id, target.Items[1].A, target.Items[1].B));
            }
        }
    }
}
