/*
 * Describes the two fixed field blocks for the CPU-to-network direction, their titles and how many
 * bytes of each are shown for a stored occupied-station count. The count starts at 1 and changes
 * only through SetNumberOfOccupiedStations, which then calls OnNumberOfVisibleBytesChanged so the
 * block sizes are read again.
 */
using System;
using System.Collections.Generic;
using Norvatec.SyteVo.FSModule.Gccl.Properties;
using Norvatec.SyteVo.FSModule.Gateway.Common.Routing.CpuToNetwork;
using Norvatec.SyteVo.FSRouting.Interfaces.Common;
using Norvatec.SyteVo.Misc.Utils;

namespace Norvatec.SyteVo.FSModule.Gccl.Routing.CpuToNetwork
{
    internal sealed class GcclCpuToNetworkFBProvider : GWCpuToNetworkFBProvider
    {
        #region Fields

        private static readonly FBLocation[] FBs = new[]
        {
            new FBLocation(0,   0, 14),
            new FBLocation(1,  14, 32),
        };

        /// <summary>
        /// Read only by GetNumberOfVisibleBytesCore; any value other than 1 to 4 falls to the
        /// default branches there.
        /// </summary>
        private int _numberOfOccupiedStations = 1;

        #endregion

        #region Construction

        public GcclCpuToNetworkFBProvider()
        {
        }

        #endregion

        public override IEnumerable<FBLocation> FieldBlocks
        {
            get { return FBs; }
        }

        /// <summary>
        /// Block number 0 gets the first title, and any other block number gets the second.
        /// </summary>
        protected override string GetTitleCore(FBLocation location)
        {
            if (location.Number == 0)
            {
                return Properties.ResourceHelper.cl0GcclInputFieldBlockRXTitle.Format();
            }

            return Properties.ResourceHelper.cl0GcclInputFieldBlockRWrTitle.Format();
        }

        /// <summary>
        /// Block 0 grows by 4 bytes per station (2, 6, 10, 14) and the other block by 8 (8, 16, 24,
        /// 32); for example, 3 stations show 10 and 24 bytes. Any count outside 1 to 4, including 0
        /// or a negative, gets the largest size.
        /// </summary>
        protected override int GetNumberOfVisibleBytesCore(FBLocation location)
        {
            if (location.Number == 0)
            {
                switch (_numberOfOccupiedStations)
                {
                    case 1: return 2;
                    case 2: return 6;
                    case 3: return 10;
                    case 4: return 14;
                    default: return 14;
                }
            }
            else
            {
                switch (_numberOfOccupiedStations)
                {
                    case 1: return 8;
                    case 2: return 16;
                    case 3: return 24;
                    case 4: return 32;
                    default: return 32;
                }
            }
        }

        public void SetNumberOfOccupiedStations(int numberOfOccupiedStations)
        {
            // There is no range check here, and the notification is made even when the value did
            // not change.
            _numberOfOccupiedStations = numberOfOccupiedStations;
            OnNumberOfVisibleBytesChanged(EventArgs.Empty);
        }
    }
}
