using System;

namespace lib.WpfExtensions.Core.Data
{
    /// <summary>
    /// Delegate for marshalling to a specific thread.
    /// </summary>
    /// <param name="actionToMarshall">Action to be performed in another thread.</param>
    public delegate void Marshaller(Action actionToMarshall);
}
