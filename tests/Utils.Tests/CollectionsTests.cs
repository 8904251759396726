/*
 * Unit tests for three collection types. A HashCollection subclass keys people by name and reports
 * changes through ListChanged. SortableList sorts by a property named as a string. The
 * GridViewHelper group and summary lists are looked up by name.
 */
using System.Collections.Generic;
using System.Linq;
using Utils.Collections;
using Utils.Web.UI.WebControls.GridViewHelper;
using Xunit;

namespace Utils.Tests
{
    public class Person
    {
        public string Name { get; set; }
        public int Age { get; set; }
    }

    public class PersonCollection : HashCollection<Person>
    {
        /// <summary>
        /// Equality goes by this key, so a fresh Person with the same Name counts as the stored
        /// one. Contains and Remove succeed with a copy, and adding a second "Ann" throws
        /// ArgumentException.
        /// </summary>
        protected override object GetHashCode(Person item)
        {
            return item.Name;
        }

        public Person Find(string name)
        {
            return FindValue(name);
        }
    }

    public class CollectionsTests
    {
        [Fact]
        public void HashCollection_KeyedChangesRaiseListChanged()
        {
            var list = new PersonCollection();
            var events = new List<ListChangedEventArgs>();
            list.ListChanged += (s, e) => events.Add(e);
            var ann = new Person { Name = "Ann" };

            list.Add(ann);
            list.Add(new Person { Name = "Bob" });
            Assert.Equal(2, list.Count);
            Assert.True(list.Contains(new Person { Name = "Ann" }));
            Assert.Same(ann, list.Find("Ann"));
            Assert.Throws<System.ArgumentException>(() => list.Add(new Person { Name = "Ann" }));

            var other = new Person { Name = "Ann" };
            // Removing by an equal-keyed copy works, and its Remove event carries this copy, not
            // the stored ann.
            Assert.True(list.Remove(other));
            Assert.False(list.Contains(ann));
            Assert.False(list.Remove(new Person { Name = "Zed" }));
            list.Clear();

            Assert.Equal(0, list.Count);
            Assert.Equal(new[] { ListChangeType.Add, ListChangeType.Add, ListChangeType.Remove, ListChangeType.Clear },
                events.Select(e => e.ChangeType).ToArray());
            Assert.Same(ann, events[0].Item);
            Assert.Same(other, events[2].Item);
            // The Clear event carries no item.
            Assert.Null(events[3].Item);
        }

        [Fact]
        public void SortableList_SortsByPropertyInBothDirections()
        {
            var list = new SortableList<Person>
            {
                new Person { Name = "Bob", Age = 30 },
                new Person { Name = "Ann", Age = 50 },
                new Person { Name = "Cy", Age = 10 }
            };
            list.Sort("Age", SortDirection.Ascending);
            // Ages 10, 30 and 50 give Cy, Bob, Ann; by name descending the order is the same for
            // this data.
            Assert.Equal(new[] { "Cy", "Bob", "Ann" }, list.Select(p => p.Name));
            list.Sort("Name", SortDirection.Descending);
            Assert.Equal(new[] { "Cy", "Bob", "Ann" }, list.Select(p => p.Name));
        }

        [Fact]
        public void GridViewHelperLists_FindByNameIgnoringCase()
        {
            var groups = new GridViewGroupList { new GridViewGroup { Name = "Region" } };
            var summaries = new GridViewSummaryList { new GridViewSummary { Column = "Total" } };
            // The lookup ignores case, so "REGION" finds "Region", and a missing name gives null
            // rather than throwing.
            Assert.Same(groups[0], groups["REGION"]);
            Assert.Null(groups["Country"]);
            Assert.Same(summaries[0], summaries["total"]);
            Assert.Null(summaries["Count"]);
        }
    }
}
