/*
 * Converts between DTM addresses and CML positions. The CPU channel is position 0, and backplane
 * slot n is position n + 1. GetCmlPosition and GetModuleAddressFromCml undo each other for these
 * two channels, and GetModuleAddress builds the backplane address for a slot.
 */
using System;
using SolsaTra.V1.Station.Fdt;

namespace SolsaTra.PrivateInterfaces.Fdt
{
    public static class DtmAddresses
    {
        public const string CpuFdtChannelName = "CPU";
        public const string BackplaneFdtChannelName = "Backplane";

        public static DtmAddress CpuAddress
        {
            get
            {
                return new DtmAddress(CpuFdtChannelName, 0);
            }
        }
        
        public static int GetCmlPosition(DtmAddress dtmAddress)
        {
            if (dtmAddress.FdtChannel == CpuFdtChannelName)
            {
                return 0;
            }
            else if (dtmAddress.FdtChannel == BackplaneFdtChannelName)
            {
                var moduleNo = dtmAddress.ChannelAddress;
                // Backplane slot 3 gives position 4, because position 0 is kept for the CPU.
                return moduleNo + 1;
            }
            else
            {
                // Any other channel name ends here, and so does a name that differs only in case,
                // since string == compares ordinally.
                throw new ArgumentException(
                    string.Format("The passed DTM address is no CPU or backplane address: {0}.", dtmAddress));
            }
        }

        public static DtmAddress GetModuleAddressFromCml(int cmlPosition)
        {
            if (cmlPosition == 0)
            {
                return CpuAddress;
            }

            // Position 5 gives slot 4. Negative positions are passed on without a check.
            var slotNumber = cmlPosition - 1;
            return GetModuleAddress(slotNumber);
        }

        public static DtmAddress GetModuleAddress(int slotNumber)
        {
            return new DtmAddress(BackplaneFdtChannelName, slotNumber);
        }
    }
}
