/*
 * Defines the string ids of the segments that TnmProvider sorts bits into. It also lists them in a
 * fixed order, which the presenter walks when it sets segment availability.
 */
using System.Collections.Generic;

namespace Norvatec.SyteVo.FSTagNameManager.Interfaces
{
    internal static class TnmSegmentId
    {
        public const string Gateway1 = "Gateway1";
        public const string Gateway2 = "Gateway2";
        public const string EfiA = "EfiA";
        public const string EfiB = "EfiB";
        public const string RS232 = "RS232";
        public const string Marker = "Marker";
        public const string LocalIO = "LocalIO";

        /// <summary>
        /// All segment ids, in the order they must be presented in the GUI.
        /// </summary>
        /// <value>All segment ids</value>
        public static IEnumerable<string> All
        {
            get
            {
                // As an iterator, this sequence is produced afresh on each enumeration, and
                // SetSegmentAvailabilities visits the segments in exactly this order.
                yield return Gateway1;
                yield return Gateway2;
                yield return EfiA;
                yield return EfiB;
                yield return RS232;
                yield return Marker;
                yield return LocalIO;
            }
        }
    }
}
