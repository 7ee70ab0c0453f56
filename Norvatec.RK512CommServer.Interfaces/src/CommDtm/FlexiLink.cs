/*
 * Defines how the RK512 comm server sees the FlexiLink network behind its host: which online
 * operations may run, the devices found and connected, and a scan.
 */
using System;
using System.Collections.Generic;
using SolsaTra.V1.Station.FlexiLink;

namespace Norvatec.CommDtm.RK512CommServer.FlexiLink
{
    public enum FlexiLinkOnlineOperation
    {
        Scan,
        ConnectToNetwork,
        /// <summary>
        /// ConnectStation equals ConnectToNetwork, so code cannot tell the two apart.
        /// </summary>
        ConnectStation = ConnectToNetwork,
    }

    public interface IFlexiLinkDeviceInfo
    {
        FlexiLinkLetter AssignedLetter { get; }
    }

    /// <summary>The FlexiLink network behind the RK512 host, as last read from the device.</summary>
    public interface IFlexiLinkNetwork
    {
        event EventHandler NetworkSettingsDownloaded;

        bool CheckCanPerform(FlexiLinkOnlineOperation operation);

        bool CheckEnabled(FlexiLinkOnlineOperation operation);

        IEnumerable<IFlexiLinkDeviceInfo> Devices { get; }

        IEnumerable<IFlexiLinkDeviceInfo> ConnectedFlexiLinkDevices { get; }

        void Scan();

        FlexiLinkMode NetworkEfiConnectionType { get; }

        bool IsAvailable { get; }

        int HostAddress { get; }
    }
}
