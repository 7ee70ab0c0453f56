/*
 * Supplies a total item count and pages of items by start index and count.
 */
using System.Collections.Generic;

namespace lib.WpfExtensions.Core.Virtualization
{
    public interface IItemsProvider<T>
    {
        int FetchCount();       
        IList<T> FetchRange(int startIndex, int count);        
    }
}
