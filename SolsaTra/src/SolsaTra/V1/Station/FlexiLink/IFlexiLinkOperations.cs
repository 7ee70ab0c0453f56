/*
 * Manages a FlexiLink network whose stations are addressed by letter. It adds, deletes, edits,
 * identifies, connects and disconnects stations, and reads each station's process image, operation
 * status and station status. Events announce new stations, connects, disconnects, scans,
 * downloaded network settings and property changes.
 */
using System;
using SolsaTra.V1.Misc;
using SolsaTra.V1.Station.Fdt;
using SolsaTra.V1.Station.Status;
using SolsaTra.V1.Station.UI;

namespace SolsaTra.V1.Station.FlexiLink
{
    /// <summary>
    /// FlexiLink configuration
    /// </summary>
    public interface IFlexiLinkOperations
    {
        void AddStation(FlexiLinkLetter letter);

        void DeleteStation(FlexiLinkLetter letter);

        void EditStation(FlexiLinkLetter letter, bool showPIView);


        void IdentifyStation(FlexiLinkLetter letter);

        void ConnectStation(FlexiLinkLetter letter);
        /// <summary>
        /// Tells a caller whether ConnectStation can be done for this letter.
        /// </summary>
        bool CanConnectStation(FlexiLinkLetter letter);
        void DisconnectStation(FlexiLinkLetter letter);



        bool IsStationInstalled(FlexiLinkLetter letter);

        /// <summary>
        /// Returns the EFI alignment data of one station as a string.
        /// </summary>
        string GetEfiAlignmentData(FlexiLinkLetter letter);

        IFlexiLinkProcessImage GetStationProcessImage(FlexiLinkLetter letter);

        FlexiLinkOperationStatus GetOperationStatus(FlexiLinkLetter letter);
        IStationStatus GetStationStatus(FlexiLinkLetter letter);

        void OnFlexiLinkUIVisibleChanged(StationView flexiLinkView);


        event EventHandler<AddingNewStationEventArgs> AddingNewStation;

        event EventHandler<FlexiLinkStationEventArgs> ConnectingStation;
        event EventHandler<FlexiLinkStationEventArgs> DisconnectingStation;
        event EventHandler<FlexiLinkStationEventArgs> ScanningStation;

        event EventHandler NetworkSettingsDownloaded; 

        event EventHandler<NotifyPropertiesChanged> Changed;

        /// <summary>
        /// Chooses EFI1, EFI2 or both networks; the two FlexiLink ids below identify those
        /// networks.
        /// </summary>
        FlexiLinkMode Mode { get; set; }

        int FlexiLinkIdEfi1 { get; }
        int FlexiLinkIdEfi2 { get; }

        /// <summary>
        /// Returns an int?, so a caller must handle null for a letter.
        /// </summary>
        int? GetEfiAddress(FlexiLinkLetter letter);

        bool IsNetworkAvailable { get; }

        bool ShowWarningIfPIBitChanges { get; set; }

        /// <summary>
        /// Registers an FDT station with the FlexiLink operations; UnregisterStation removes it
        /// again.
        /// </summary>
        void RegisterStation(IStation station);
        void UnregisterStation(IStation station);
    }
}
