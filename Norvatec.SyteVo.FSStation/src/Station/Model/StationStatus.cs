/*
 * Holds the displayed status of one station. Most settable properties are plain auto-properties
 * that report nothing. The backed ones (online state, read-only, operation running, letter,
 * FlexiLink mode, baudrate and the two FlexiLink ids) queue their own names plus the names of the
 * values derived from them. Outside a transaction the queue is flushed at once into a single
 * Changed event. Inside BeginChangeTransaction, names collect until the outermost transaction is
 * disposed and then go out together. Derived values such as CanEditConfiguration, IsFlexiLink,
 * EfiAddress and FlexiLinkIdsMatch are computed on each read.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using SolsaTra.V1.Implementations.Hardware;
using SolsaTra.V1.Misc;
using SolsaTra.V1.Module.Head;
using SolsaTra.V1.Module.Online;
using SolsaTra.V1.Module.Versions;
using SolsaTra.V1.Station.FlexiLink;
using SolsaTra.V1.Station.Online;
using SolsaTra.V1_4_1.Station.FlexiLink;
using SolsaTra.V1_4_1.Station.Status;

namespace Norvatec.SyteVo.FSStation.Station.Model
{
    /// <summary>
    /// The status of one station. Property changes are reported through <see cref="Changed"/>, collected
    /// while a change transaction is open.
    /// </summary>
    public sealed class StationStatus : IStationStatus4
    {
        /// <summary>
        /// Names waiting to be reported; duplicates are kept, so setting IsReadOnly and
        /// IsOperationRunning in one transaction reports "CanEditConfiguration" twice in the same
        /// event.
        /// </summary>
        private readonly List<string> _pendingChanges = new List<string>();
        /// <summary>
        /// Count of open transactions; queued names are only flushed while it is 0.
        /// </summary>
        private int _transactionDepth;
        private OnlineState _onlineState = OnlineState.Offline;
        /// <summary>
        /// Starts as Offline so that the first set of OnlineState reports a change coming from
        /// Offline.
        /// </summary>
        private OnlineState _previousOnlineState = OnlineState.Offline;
        private bool _isReadOnly;
        private bool _isOperationRunning;
        private FlexiLinkLetter _letter;
        private FlexiLinkMode _flexiLinkMode;
        private EfiBaudrate _baudrate;
        private int _flexiLinkIdEfi1;
        private int _flexiLinkIdEfi2;

        public event EventHandler<NotifyPropertiesChanged> Changed;

        public string ApplicationName { get; set; }
        public DateTime? ConfigurationDate { get; set; }
        public long? ConfigChecksum { get; set; }
        public VerifyLockState? ConfigVerifyLockState { get; set; }
        public bool? CommunicationFailure { get; set; }
        public long? DeviceChecksum { get; set; }
        public VerifyLockState? DeviceVerifyLockState { get; set; }
        public bool? IsLogicRunning { get; set; }
        public bool? IsConfigCrcValid { get; set; }
        public bool? IsValidConfiguration { get; set; }
        public string ModuleStatus { get; set; }
        public FirmwareVersion HeadFirmwareVersion { get; set; }
        public SerialNumber? HeadSerialNumber { get; set; }
        public SerialNumber? HeadSerialNumberMemoryPlug { get; set; }
        public string HeadTypeCode { get; set; }
        public LoginLevel? UserLevel { get; set; }
        public string CommunicationPortName { get; set; }
        public CommunicationPortType? CommunicationPortType { get; set; }
        public Color HardwareConfigBackground { get { return SystemColors.Window; } }
        public IImageAccess ScreenshotForFlexiLink { get { return null; } }
        public IImageAccess ScreenshotForImportExport { get { return null; } }
        public IImageAccess ScreenshotForReport { get { return null; } }
        public ToolVersion ToolVersion { get { return new ToolVersion(Assembly.GetExecutingAssembly()); } }
        public bool IsHeadAvailable { get { return true; } }
        public int? DeviceFlexiLinkIdEfi1 { get; set; }
        public int? DeviceFlexiLinkIdEfi2 { get; set; }
        public bool? IsFlexiLinkNetworkConfigValid { get; set; }
        public bool IsMemoryExhausted { get; set; }
        public string MemoryExhaustedMessage { get; set; }
        public ToolVersion? DmlToolVersion { get; set; }

        public bool CanEditConfiguration
        {
            // Editing needs all three: not read-only, no operation running and offline. Each
            // setter feeding this value reports "CanEditConfiguration".
            get { return !_isReadOnly && !_isOperationRunning && _onlineState.IsOffline; }
        }

        public OnlineState OnlineState
        {
            get { return _onlineState; }
            set
            {
                // The previous state is overwritten on every set, even with an unchanged value, so
                // setting Online twice leaves PreviousOnlineState equal to Online.
                _previousOnlineState = _onlineState;
                _onlineState = value;
                OnChanged("OnlineState", "PreviousOnlineState", "CanEditConfiguration");
            }
        }

        public OnlineState PreviousOnlineState
        {
            get { return _previousOnlineState; }
        }

        /// <summary>Set by the station's read-only handler.</summary>
        public bool IsReadOnly
        {
            get { return _isReadOnly; }
            set { _isReadOnly = value; OnChanged("CanEditConfiguration"); }
        }

        /// <summary>Set while an online operation runs.</summary>
        public bool IsOperationRunning
        {
            get { return _isOperationRunning; }
            set { _isOperationRunning = value; OnChanged("CanEditConfiguration"); }
        }

        public FlexiLinkLetter Letter
        {
            get { return _letter; }
            set { _letter = value; OnChanged("Letter", "IsFlexiLink", "EfiAddress"); }
        }

        public bool IsFlexiLink
        {
            get { return _letter != FlexiLinkLetter.Unknown; }
        }

        public int? EfiAddress
        {
            // Null whenever the letter is Unknown; otherwise the default EFI address for that
            // letter.
            get { return IsFlexiLink ? SbusInfo.GetDefaultEfiAddress(_letter) : (int?)null; }
        }

        public FlexiLinkMode FlexiLinkMode
        {
            get { return _flexiLinkMode; }
            set { _flexiLinkMode = value; OnChanged("FlexiLinkMode"); }
        }

        public EfiBaudrate Baudrate
        {
            get { return _baudrate; }
            set { _baudrate = value; OnChanged("Baudrate"); }
        }

        public int FlexiLinkIdEfi1
        {
            get { return _flexiLinkIdEfi1; }
            set { _flexiLinkIdEfi1 = value; OnChanged("FlexiLinkIdEfi1", "FlexiLinkIdsMatch"); }
        }

        public int FlexiLinkIdEfi2
        {
            get { return _flexiLinkIdEfi2; }
            set { _flexiLinkIdEfi2 = value; OnChanged("FlexiLinkIdEfi2", "FlexiLinkIdsMatch"); }
        }

        public bool FlexiLinkIdsMatch
        {
            get
            {
                // A device id with no value counts as matching. For example, with
                // DeviceFlexiLinkIdEfi1 null, DeviceFlexiLinkIdEfi2 = 5 and FlexiLinkIdEfi2 = 5
                // the result is true, and with FlexiLinkIdEfi2 = 4 it is false. The device id
                // properties are auto-properties, so changing them does not report
                // FlexiLinkIdsMatch.
                return (!DeviceFlexiLinkIdEfi1.HasValue || DeviceFlexiLinkIdEfi1 == _flexiLinkIdEfi1)
                    && (!DeviceFlexiLinkIdEfi2.HasValue || DeviceFlexiLinkIdEfi2 == _flexiLinkIdEfi2);
            }
        }

        /// <summary>
        /// Transactions nest by counting. The returned object must be disposed, for example by a
        /// using block, or every later change stays queued and Changed is never raised again.
        /// </summary>
        public IDisposable BeginChangeTransaction()
        {
            _transactionDepth++;
            return new Transaction(this);
        }

        private void OnChanged(params string[] properties)
        {
            // Names are queued first even outside a transaction, so one code path serves both
            // cases.
            _pendingChanges.AddRange(properties);
            if (_transactionDepth == 0)
            {
                Flush();
            }
        }

        private void Flush()
        {
            if (_pendingChanges.Count == 0)
            {
                return;
            }
            // The names are copied out before the list is cleared. A handler that sets properties
            // again therefore starts a fresh batch, which is raised as its own nested event.
            var args = new NotifyPropertiesChanged(_pendingChanges.ToArray());
            _pendingChanges.Clear();
            // The delegate is copied to a local so the null check and the call use the same value.
            var handler = Changed;
            if (handler != null)
            {
                handler(this, args);
            }
        }

        private sealed class Transaction : IDisposable
        {
            private StationStatus _status;

            public Transaction(StationStatus status)
            {
                _status = status;
            }

            public void Dispose()
            {
                // Disposing a second time does nothing because _status is cleared, so each
                // transaction lowers the depth exactly once.
                if (_status != null && --_status._transactionDepth == 0)
                {
                    _status.Flush();
                }
                _status = null;
            }
        }
    }
}
