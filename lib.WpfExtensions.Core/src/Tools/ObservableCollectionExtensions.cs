using System.Collections.Generic;
using System.Collections.ObjectModel;
using JetBrains.Annotations;

namespace lib.WpfExtensions.Core.Tools
{
    /// <summary>
    /// This class contains extension methods for ObservableCollection<T>
    /// </summary>
    public static class ObservableCollectionExtensions
    {
        /// <summary>
        /// Adds a range of items to the given collection
        /// </summary>
        /// <typeparam name="T">The type of the items in the collections contained within the specified template parameters.</typeparam>
        /// <param name="target">The target.</param>
        /// <param name="source">The source.</param>
        public static void AddRange<T>([NotNull] this ObservableCollection<T> target, [NotNull, ItemNotNull] IEnumerable<T> source)
        {
            foreach (T item in source)
            {
                target.Add(item);
            }
        }
    }
}
