/*
 * Checks a delegate for null before invoking it, for generic, plain and parameterless handlers, so
 * an event with no subscribers is skipped instead of throwing.
 */
using System;

namespace Norvatec.SyteVo.Misc.Utils
{
    /// <summary>Raises an event if anybody listens.</summary>
    public static class EventHelper
    {
        /// <summary>
        /// The handler arrives as a parameter, so it cannot turn null between the check and the
        /// call.
        /// </summary>
        public static void Fire<T>(EventHandler<T> handler, object sender, T args) where T : EventArgs
        {
            if (handler != null)
            {
                handler(sender, args);
            }
        }

        public static void Fire(Action handler)
        {
            if (handler != null)
            {
                handler();
            }
        }

        public static void Fire(EventHandler handler, object sender, EventArgs args)
        {
            if (handler != null)
            {
                handler(sender, args);
            }
        }
    }
}
