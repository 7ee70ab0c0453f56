using System.Collections;
using System.Collections.Generic;

namespace Norvatec.SyteVo.Misc.Utils.Misc
{
    /// <summary>Helpers over sequences.</summary>
    public static class Iterator
    {
        /// <summary>The first element, or the default (null) of an empty sequence.</summary>
        public static T First<T>(IEnumerable<T> items)
        {
            foreach (T item in items)
            {
                return item;
            }
            return default(T);
        }

        /// <summary>The elements that are a <typeparamref name="T"/>, in order.</summary>
        public static IEnumerable<T> IterateAs<T>(IEnumerable items)
        {
            foreach (object item in items)
            {
                if (item is T)
                {
                    yield return (T)item;
                }
            }
        }
    }
}
