/*
 * Orders sibling nodes by the kind of process-image object each one wraps. Compare runs a chain of
 * rules and returns the first nonzero result: bits, bytes, locations, groups, bit against element,
 * location against byte, and finally hash codes. Each rule returns 0 when either object is not of
 * the kinds it handles, so a pair falls through to the next rule.
 */
using System.Collections.Generic;
using SolsaTra.V1.Element;
using SolsaTra.V1.Implementations.PI;
using SolsaTra.V1.PI;

namespace Norvatec.SyteVo.FSTagNameManager.BL {
    internal sealed class GenericNodeComparer : IComparer<GenericNode> {
        #region IComparer<GenericNode> Members

        /// <summary>
        /// A pair of kinds no rule covers, such as a group and a bit, ends at the hash-code
        /// comparison.
        /// </summary>
        public int Compare(GenericNode x, GenericNode y) {
            int retVal = CompareBits(x, y);
            if (retVal != 0) {
                return retVal;
            }
            retVal = CompareBytes(x, y);
            if (retVal != 0) {
                return retVal;
            }
            retVal = CompareLocations(x, y);
            if (retVal != 0) {
                return retVal;
            }
            retVal = CompareGroups(x, y);
            if (retVal != 0) {
                return retVal;
            }
            retVal = CompareBitsAndElements(x, y);
            if (retVal != 0) {
                return retVal;
            }
            retVal = CompareLocationsAndBytes(x, y);
            if (retVal != 0) {
                return retVal;
            }
            return CompareByHashcode(x, y);
        }

        #endregion

        private static int CompareBits(GenericNode x, GenericNode y) {
            IProcessImageBit bit1 = x.PIObject as IProcessImageBit;
            IProcessImageBit bit2 = y.PIObject as IProcessImageBit;

            if (bit1 == null || bit2 == null)
                return 0;

            BitLocation bit1Location = bit1.Location;
            BitLocation bit2Location = bit2.Location;

            // Passing true puts higher bit offsets first.
            return CompareBitLocations(bit1Location, bit2Location, true);
        }

        /// <summary>
        /// Source type ascends by its numeric value, inputs precede outputs, then offset decides;
        /// with descending set the offset result is negated, e.g. offsets 3 and 5 give -1, turned
        /// into 1, so offset 5 sorts first.
        /// </summary>
        private static int CompareBitLocations(BitLocation bit1Location, BitLocation bit2Location,
                                               bool descending) {
            if (bit1Location.SourceType != bit2Location.SourceType) {
                return ((int) bit1Location.SourceType).CompareTo((int) bit2Location.SourceType);
            }
            if (bit1Location.IsInput && bit2Location.IsOutput) {
                return -1;
            }
            if (bit1Location.IsOutput && bit2Location.IsInput) {
                return 1;
            }
            int retVal = bit1Location.Offset.CompareTo(bit2Location.Offset);
            if (descending) {
                retVal = retVal*-1;
            }
            return retVal;
        }


        private static int CompareBytes(GenericNode x, GenericNode y) {
            IProcessImageByte byte1 = x.PIObject as IProcessImageByte;
            IProcessImageByte byte2 = y.PIObject as IProcessImageByte;

            if (byte1 == null || byte2 == null)
                return 0;

            BitLocation byte1BitLocation = GetFirstBitLocation(byte1);
            BitLocation byte2BitLocation = GetFirstBitLocation(byte2);

            // Bytes use ascending offsets, unlike bits, and fall back to ordinal FixedName when
            // their first bit locations match.
            int retVal = CompareBitLocations(byte1BitLocation, byte2BitLocation, false);
            if (retVal != 0)
                return retVal;

            return string.CompareOrdinal(byte1.FixedName, byte2.FixedName);
        }

        /// <summary>
        /// Uses the location of the first information bit; a byte without bits gets the same fixed
        /// NotUsed location every time, so such bytes tie on location and are ordered by FixedName.
        /// </summary>
        private static BitLocation GetFirstBitLocation(IProcessImageByte piByte) {
            foreach (IProcessImageBit informationBit in piByte.InformationBits) {
                return informationBit.Location;
            }
            return new BitLocation(SourceType.NotUsed, -1, true);
        }

        private static int CompareLocations(GenericNode x, GenericNode y) {
            IPILocation piLocation1 = x.PIObject as IPILocation;
            IPILocation piLocation2 = y.PIObject as IPILocation;

            if (piLocation1 == null || piLocation2 == null)
                return 0;

            // CPU marker locations come before all other locations; two of the same kind order by
            // ordinal title.
            bool isMarkerLocation1 = IsCpuMarkerLocation(piLocation1);
            bool isMarkerLocation2 = IsCpuMarkerLocation(piLocation2);
            if (isMarkerLocation1 && !isMarkerLocation2) {
                return -1;
            }
            if (!isMarkerLocation1 && isMarkerLocation2) {
                return 1;
            }

            int retVal = string.CompareOrdinal(piLocation1.Title, piLocation2.Title);
            if (retVal != 0)
                return retVal;

            // Equal titles are broken by hash code here, which is also where Compare ends for two
            // locations.
            return CompareByHashcode(x, y);
        }

        private static bool IsCpuMarkerLocation(IPILocation piLocation) {
            return piLocation.Kind == PILocationKind.CpuMarker;
        }


        private static int CompareGroups(GenericNode x, GenericNode y) {
            IProcessImageGroup group1 = x.PIObject as IProcessImageGroup;
            IProcessImageGroup group2 = y.PIObject as IProcessImageGroup;

            if (group1 == null || group2 == null)
                return 0;

            // Groups order by ascending SortIndex, then by ordinal title.
            if (group1.SortIndex != group2.SortIndex)
                return group1.SortIndex.CompareTo(group2.SortIndex);

            return string.CompareOrdinal(group1.Title, group2.Title);
        }

        /// <summary>
        /// A bit precedes an element in either argument order, so swapping x and y flips the sign.
        /// </summary>
        private static int CompareBitsAndElements(GenericNode x, GenericNode y) {
            IProcessImageBit bit = x.PIObject as IProcessImageBit;
            IElement element = y.PIObject as IElement;
            if (bit != null && element != null) {
                return -1;
            }

            element = x.PIObject as IElement;
            bit = y.PIObject as IProcessImageBit;
            if (element != null && bit != null) {
                return 1;
            }
            return 0;
        }


        /// <summary>
        /// Likewise a location precedes a byte in either argument order.
        /// </summary>
        private static int CompareLocationsAndBytes(GenericNode x, GenericNode y) {
            IPILocation location = x.PIObject as IPILocation;
            IProcessImageByte pobyte = y.PIObject as IProcessImageByte;
            if (location != null && pobyte != null) {
                return -1;
            }

            pobyte = x.PIObject as IProcessImageByte;
            location = y.PIObject as IPILocation;
            if (pobyte != null && location != null) {
                return 1;
            }
            return 0;
        }

        /// <summary>
        /// A node with a PIObject sorts before one without; otherwise the objects' hash codes
        /// decide, and equal hash codes give 0.
        /// </summary>
        private static int CompareByHashcode(GenericNode x, GenericNode y) {
            object o1 = x.PIObject;
            object o2 = y.PIObject;
            if (o1 == null && o2 == null) {
                return 0;
            }
            if (o1 != null && o2 == null) {
                return -1;
            }
            if (o1 == null && o2 != null) {
                return 1;
            }

            return o1.GetHashCode().CompareTo(o2.GetHashCode());
        }
    }
}
