using System;
using System.Windows.Threading;

namespace lib.WpfExtensions.Core.Data
{
    /// <summary> Provides helper methods for working with marshalling </summary>
    public static class MarshallHelper
    {
        /// <summary> Passed in action to the given marshaller. If marshaller is null, then takes care of invoking the action directly. </summary>
        /// <param name="marshaller"     > The marshaller for our action. </param>
        /// <param name="actionToMarshall"> The action to be invoked using the given marshaller. </param>
        /// <remarks>
        /// Our client may use our Marshaller class (see <see cref="ToBlockingMarshaller"/>) 
        /// and/or pass a null marshaller. 
        /// This method takes care of either case, by invoking the action on marshaller if it is not null; 
        /// else performing the invocation of the action supplied directly.
        /// </remarks>
        internal static void Execute(this Marshaller marshaller, Action actionToMarshall)
        {
            // With no marshaller the action runs synchronously on the calling thread, so callers
            // never need to test for null.
            if (marshaller == null)
                actionToMarshall();
            else
                marshaller(actionToMarshall);
        }

        /// <summary> Creates a blocking marshaller from the given dispatcher </summary>
        /// <param name="dispatcher"> The dispatcher.</param>
        /// <param name="priority"  >  The marshaller priority</param>
        /// <returns> The blocking marshaller. </returns>
        public static Marshaller ToBlockingMarshaller(this Dispatcher dispatcher, DispatcherPriority priority = DispatcherPriority.Normal)
        {
            // return a marshaller that uses the given dispatcher and priority
            return new Marshaller((actionToMarshall => dispatcher.Invoke(priority, actionToMarshall)));
        }

        /// <summary>
        /// Unlike ToBlockingMarshaller, which waits for Dispatcher.Invoke, BeginInvoke queues the
        /// action and returns at once. Exceptions from the action are raised on the dispatcher's
        /// thread, not at the caller.
        /// </summary>
        public static Marshaller ToNonBlockingMarshaller(this Dispatcher dispatcher, DispatcherPriority priority = DispatcherPriority.Normal)
        {
            // return a marshaller that uses the given dispatcher and priority
            return new Marshaller((actionToMarshall => dispatcher.BeginInvoke(priority, actionToMarshall)));
        }

    }
}
