/*
 * Tests the change notifications and range checks of TransactionalObservableCollection<int>, and
 * how UIDataErrorCollection and AggregatingUIDataErrorCollection report errors and validity
 * through a filter.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using lib.WpfExtensions.Core.Data;
using lib.WpfExtensions.Core.Tools;
using Xunit;

namespace WpfExtensions.Tests
{
    public class CollectionTests
    {
        /// <summary>
        /// Collects collection actions and property names in one list in the order they are raised;
        /// the cast reaches PropertyChanged through the interface.
        /// </summary>
        private static List<string> Record(TransactionalObservableCollection<int> c)
        {
            var log = new List<string>();
            c.CollectionChanged += (s, e) => log.Add(e.Action.ToString());
            ((INotifyPropertyChanged)c).PropertyChanged += (s, e) => log.Add(e.PropertyName);
            return log;
        }

        [Fact]
        public void SingleChangesNotifyAtOnceAndBatchesAsOneReset()
        {
            var c = new TransactionalObservableCollection<int>();
            var log = Record(c);
            c.Add(1);
            Assert.Equal(new[] { "Count", "Item[]", "Add" }, log);

            log.Clear();
            // Inserting 7 and 8 at index 0 gives 7, 8, 1; removing one item at index 2 drops the
            // 1. Each range call gives one Reset followed by Count and Item[], while a single Add
            // gives Count and Item[] before Add.
            c.InsertRange(0, new[] { 7, 8 });
            c.RemoveRange(2, 1);
            Assert.Equal(new[] { 7, 8 }, c);
            Assert.Equal(new[] { "Reset", "Count", "Item[]", "Reset", "Count", "Item[]" }, log);
        }

        [Fact]
        public void RangeArgumentsOutsideTheListAreRefused()
        {
            var c = new TransactionalObservableCollection<int> { 1, 2 };
            // With two items, index 3 lies past the end; removing two items from index 1 would
            // need index 2. None of the refused calls may change the list.
            Assert.Throws<ArgumentOutOfRangeException>(() => c.InsertRange(3, new[] { 5 }));
            Assert.Throws<ArgumentOutOfRangeException>(() => c.RemoveRange(1, 2));
            Assert.Throws<ArgumentNullException>(() => c.AddRange(null));
            Assert.Equal(new[] { 1, 2 }, c);
        }

        [Fact]
        public void ErrorCollectionsTrackValidityAndAggregateThroughTheFilter()
        {
            var a = new UIDataErrorCollection();
            var b = new UIDataErrorCollection();
            // The filter hides any error whose UIText is "hidden" from the aggregate, while the
            // source collections still hold it.
            var all = new AggregatingUIDataErrorCollection(errors => errors.Where(e => e.UIText != "hidden"), a, b);
            var changes = new List<string>();
            all.PropertyChanged += (s, e) => changes.Add(e.PropertyName);

            // Three arguments give a count of 2, so the null one is not stored; only "x" survives
            // the filter, yet one visible error is enough to make the aggregate invalid.
            a.Set(new UIDataError(new Exception("x")), null, new UIDataError(new Exception("y"), "hidden"));
            Assert.False(a.IsValid);
            Assert.Equal(2, a.Count());
            Assert.Equal(new[] { "x" }, all.Select(e => e.UIText));
            Assert.False(all.IsValid);

            a.Clear();
            Assert.True(a.IsValid);
            Assert.True(all.IsValid);
            Assert.Contains("IsValid", changes);
        }
    }
}
