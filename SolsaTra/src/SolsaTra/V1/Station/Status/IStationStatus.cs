using System;
using System.Drawing;
using SolsaTra.V1.Misc;
using SolsaTra.V1.Module.Head;
using SolsaTra.V1.Module.Online;
using SolsaTra.V1.Module.Versions;
using SolsaTra.V1.Station.FlexiLink;
using SolsaTra.V1.Station.Online;

namespace SolsaTra.V1.Station.Status
{
    /// <summary>
    /// Provides a facility to 
    /// 
    /// 1. Retrieve station status. This is used to update a status panel.
    /// 2. Set station status. This is used by vendor plugins.
    /// 
    /// Implementing equality operator is up to implementing instance.
    /// </summary>
    /// <remarks>
    /// It's in the responsibility of the station to provide change notifications.
    /// </remarks>
    public interface IStationStatus
    {
        #region Station Properties

        /// <summary>
        /// Name of the application shown in the station status.
        /// </summary>
        string ApplicationName { get; set; }

        /// <summary>
        /// True if the station's configuration data can be edited. May depend on
        /// module type property, whether the online data has been uploaded and/or whether
        /// the station is currently connected to the head.
        /// </summary>
        bool CanEditConfiguration { get; }

        /// <summary>
        /// Date of configuration from head or our own application, contains null if unknown,
        /// for example if station hasn't been identified or connected yet.
        /// </summary>
        DateTime? ConfigurationDate { get; set; }

        /// <summary>
        /// Checksum of our configuration from our own application, contains null if
        /// our own configuration has never been saved to a file or if HARDWARECONFIG
        /// data set is empty.
        /// </summary>
        long? ConfigChecksum { get; set; }

        /// <summary>
        /// Contains the configuration's verify-lock state if the station is connected.
        /// Otherwise the value is NULL.
        /// </summary>
        /// <remarks>
        /// VerifyLockState is set by the VerifyFlag property and sent to the device on download.
        /// SetConfiguration(byte[]) checks if VerifyLockState is set and whether logic was 
        /// verified before downloading to the station (before SetConfiguration is called).
        /// Station configuration is not downloaded, when the state is set but no verification is done.
        /// VerifyLockState is sent to the device on download and can be retrieved using
        /// HeadStatus.VerifyLockState.
        /// Another way to check this state is to compare both the configuration and the device 
        /// checksums. If these checksums are equal the device configuration is verified.</remarks>
        VerifyLockState? ConfigVerifyLockState { get; set; }

        /// <summary>
        /// TRUE if a communication fault was diagnosed i.e. if no response from the station has been
        /// received within the configured response time-out. Contains null if unknown,
        /// for example if station hasn't been identified or connected yet.
        /// </summary>
        bool? CommunicationFailure { get; set; }

        /// <summary>
        /// CRC of the configuration from the device i.e. the CRC that has been saved as the device
        /// operates, null if unknown.
        /// </summary>
        long? DeviceChecksum { get; set; }

        /// <summary>
        /// Contains the device configuration's verify-lock state if the station is connected.
        /// Otherwise the value is NULL.
        /// </summary>
        /// <remarks>
        /// VerifyLockState is set by the VerifyFlag property and sent to the device on download.
        /// SetConfiguration(byte[]) checks if VerifyLockState is set and whether logic was 
        /// verified before downloading to the station (before SetConfiguration is called).
        /// Station configuration is not downloaded, when the state is set but no verification is done.
        /// VerifyLockState is sent to the device on download and can be retrieved using
        /// HeadStatus.VerifyLockState.
        /// Another way to check this state is to compare both the configuration and the device 
        /// checksums. If these checksums are equal the device configuration is verified.</remarks>
        VerifyLockState? DeviceVerifyLockState { get; set; }

        /// <summary>
        /// Flag indicating whether logic in station is running or not, null if unknown.
        /// </summary>
        bool? IsLogicRunning { get; set; }

        /// <summary>
        /// True if the logic CRC from the head is the same as our CRC, null if unknown.
        /// </summary>
        bool? IsConfigCrcValid { get; set; }

        /// <summary>
        /// True if the check for valid configuration passes, null if unknown.
        /// </summary>
        bool? IsValidConfiguration { get; set; }

        /// <summary>
        /// Contains the status of the module. The format is undefined.
        /// Typically, it contains something human readable like 'All modules are plugged'
        /// or similar.
        /// </summary>
        string ModuleStatus { set; get; }

        /// <summary>
        /// Firmware version of the head.
        /// </summary>
        FirmwareVersion HeadFirmwareVersion { get; set; }

        /// <summary>
        /// May contain the serial number of the head or null if
        /// information is outdated or unknown.
        /// </summary>
        SerialNumber? HeadSerialNumber { get; set; }

        /// <summary>
        /// May contain the serial number of the plug module that can be 
        /// attached to a head or null if information is outdated or unknown.
        /// </summary>
        SerialNumber? HeadSerialNumberMemoryPlug { get; set; }

        /// <summary>
        /// May contain the head type code string or null if information 
        /// is outdated or unknown.
        /// </summary>
        string HeadTypeCode { get; set; }

        /// <summary>
        /// Access rights level of the currently logged in user.
        /// </summary>
        LoginLevel? UserLevel { get; set; }

        /// <summary>
        /// Name of communication port of station, null if communication port name
        /// is not available, for example for online-mode without a connection.
        /// </summary>
        string CommunicationPortName { get; set; }
        /// <summary>
        /// Type of communication port in use; null when unknown.
        /// </summary>
        CommunicationPortType? CommunicationPortType { get; set; }

        /// <summary>
        /// The current online state together with the previous one, so a subscriber can tell which
        /// transition happened.
        /// </summary>
        OnlineState OnlineState { get; }
        OnlineState PreviousOnlineState { get; }
        /// <summary>
        /// Background colour of the hardware configuration view.
        /// </summary>
        Color HardwareConfigBackground { get; }
        /// <summary>
        /// Screenshots of the station for FlexiLink, for import and export, and for reports.
        /// </summary>
        IImageAccess ScreenshotForFlexiLink { get; }
        IImageAccess ScreenshotForImportExport { get; }
        IImageAccess ScreenshotForReport { get; }

        /// <summary>
        /// The tool version the station was last identified with,
        /// or is about to be connected with.
        /// For example the tool version with which a project was
        /// last saved or opened.
        /// </summary>
        ToolVersion ToolVersion { get; }

        /// <summary>
        /// Predicate that return true if the station has a connectable
        /// head as we know it from INetwork analysis.
        /// </summary>
        bool IsHeadAvailable { get; }

        #endregion

        #region FlexiLink Properties

        /// <summary>
        /// FlexiLink ids configured in the project for each EFI network.
        /// </summary>
        int FlexiLinkIdEfi1 { get; set; }
        int FlexiLinkIdEfi2 { get; set; }

        /// <summary>
        /// FlexiLink ids read from the device; null until they are known. FlexiLinkIdsMatch
        /// compares them with the configured ids.
        /// </summary>
        int? DeviceFlexiLinkIdEfi1 { get; set; }
        int? DeviceFlexiLinkIdEfi2 { get; set; }

        /// <summary>
        /// True if DeviceFlexiLinkId and FlexiLinkId match
        /// and false if not.
        /// </summary>
        bool FlexiLinkIdsMatch { get; }

        /// <summary>
        /// Null if the station has no EFI address.
        /// </summary>
        int? EfiAddress { get; }

        /// <summary>
        /// Letter of this station within FlexiLink; Unknown if it has none.
        /// </summary>
        FlexiLinkLetter Letter { get; }
        /// <summary>
        /// True if this station is part of a FlexiLink setup.
        /// </summary>
        bool IsFlexiLink { get; }
        FlexiLinkMode FlexiLinkMode { get; set; }

        /// <summary>
        /// Indicate whether the FlexiLink configuration on the station is valid or not.
        /// Returns true if it is valid and false if the FlexiLink configuration
        /// is disproved.
        /// It is "null" if not set.
        /// </summary>
        bool? IsFlexiLinkNetworkConfigValid { get; set; }

        #endregion

        /// <summary>
        /// Provides a transaction scope.
        /// 
        /// The event Changed will be signalled as soon as the transaction in commited.
        /// </summary>
        /// <returns></returns>
        IDisposable BeginChangeTransaction();

        /// <summary>
        /// Raised with the changed properties. Inside BeginChangeTransaction it is delayed until
        /// the transaction is committed.
        /// </summary>
        event EventHandler<NotifyPropertiesChanged> Changed;
    }
}
