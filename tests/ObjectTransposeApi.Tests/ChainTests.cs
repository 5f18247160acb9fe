/*
 * Checks, through the public copy calls, how an input of each shape becomes items and how single
 * values are converted. The cases are null, strings, dictionaries and enumerators, numbers, enums,
 * nested objects and lists, mapper precedence, and indexed lists.
 */
using System.Collections;
using System.Collections.Generic;
using Xunit;

namespace ObjectTransposeApi.Tests {
    /// <summary>
    /// The rules the public calls rest on: how an input is expanded into items, and how one property is copied.
    /// </summary>
    public class ChainTests {
        [Fact]
        public void ExpandChainTurnsAnInputIntoItems() {
            Assert.Empty (ObjectToList.Copy<Item> (null));
            // A string counts as one item, not as a sequence of characters.
            Assert.Single (ObjectToList.Copy<Item> ("abc"));
            // For a dictionary input, the values are copied and the keys are not, so A comes from
            // the value object.
            Assert.Equal ("h", ObjectToList.Copy<Item> (new Hashtable {{"k", new {A = "h"}}})[0].A);
            Assert.Equal ("d", ObjectToList.Copy<Item> (new Dictionary<string, object> {{"k", new {A = "d"}}})[0].A);
            // An enumerator that has already moved is reset and drained from its first item.
            IEnumerator enumerator = new List<object> {new {A = "e1"}, new {A = "e2"}}.GetEnumerator ();
            enumerator.MoveNext ();
            List<Item> items = ObjectToList.Copy<Item> (enumerator);
            Assert.Equal (2, items.Count);
            Assert.Equal ("e1", items[0].A);
        }

        [Fact]
        public void NumbersWidenAndNarrowOnlyWhenTheyFit() {
            // Big is 3000000000, which is above int.MaxValue of 2147483647, so the int target
            // keeps its default 0. The value 200 fits in a byte, and 7 widens to long.
            Target target = ObjectToValue.Copy<Target> (new {Num = 7, Big = 3000000000L, Small = 200});
            Assert.Equal (7L, target.Num);
            Assert.Equal (0, target.Big);
            Assert.Equal ((byte)200, target.Small);
        }

        [Fact]
        public void EnumsComeFromANameANumberOrTrueBools() {
            Assert.Equal (Color.Green, ObjectToValue.Copy<Target> (new {Color = "Green"}).Color);
            Assert.Equal (Color.Blue, ObjectToValue.Copy<Target> (new {Color = 2}).Color);
            // For an object source, the expected enum value is named after the property that holds
            // true.
            Assert.Equal (Color.Green, ObjectToValue.Copy<Target> (new {Color = new {Red = false, Green = true}}).Color);
        }

        [Fact]
        public void NestedObjectsAndListsAreRebuilt() {
            Target target = ObjectToValue.Copy<Target> (new {Inner = new {X = 5L},
                Items = new[] {new SourceItem {Id = 1, A = "a"}, null, new SourceItem {Id = 1, B = "b"}}});
            Assert.Equal (5L, target.Inner.X);
            Assert.Equal (2, target.Items.Count);
            Assert.Equal ((1, "a"), (target.Items[0].Id, target.Items[0].A));
            Assert.Equal ("b", target.Items[1].B);
        }

        [Fact]
        public void ASameNamedSourcePropertyWinsOverAMapper() {
            Assert.Equal ("own", ObjectToValue.Copy<Item> (new {A = "own", Title = "t"}, new PropertyMapper ("A", "Title")).A);
        }

        [Fact]
        public void IndexedListSkipsItemsWithoutAUsableIndex() {
            Assert.Empty (ObjectToIndexedList.Copy<Item> (new {Id = 1}, "Missing"));
            // Only the item whose Id is an int is kept; the item with a long Id and the item with
            // no Id are both skipped.
            List<Item> items = ObjectToIndexedList.Copy<Item> (new object[] {new {A = "none"}, new {Id = 1L, A = "long"},
                new {Id = 1, A = "int"}}, "Id");
            Assert.Single (items);
            Assert.Equal ("int", items[0].A);
        }
    }
}
