using System.Collections.Generic;

namespace lib.WpfExtensions.Core.Data
{
    /// <summary>
    /// Delegate for providing custom behavior that filters <see cref="UIDataError"/>
    /// objects. Such objects can be added to the <see cref="UIData.PreFilter"/>
    /// and the <see cref="UIData.Filter"/> lists.
    /// </summary>
    /// <param name="originalErrors">The previously known errors.</param>
    /// <returns>
    /// A resulting, filtered list of errors. Must not return null. In case of not supplying
    /// any errors, return the empty list instead.
    /// </returns>
    public delegate IEnumerable<UIDataError> FilterErrors(IEnumerable<UIDataError> originalErrors);
}
