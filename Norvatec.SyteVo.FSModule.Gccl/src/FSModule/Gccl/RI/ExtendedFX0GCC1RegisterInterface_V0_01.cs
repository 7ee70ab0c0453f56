/*
 * Extends a generated register-interface class for a gateway module with helpers for
 * configuration, routing, LED display and device identity. Configuration values are written into
 * the ConfigPart1 and CCLinkCfg blocks, and the Prepare methods then fill their CRC fields.
 * Routing is split across two places: the ConfigPart1 RtgNetIn/RtgNetOut tables store one-based
 * indexes into CloneOfRoutingBlock.RtgReg, and those registers store the source and destination
 * addresses. Online reads use a timeout derived from each block's byte size and copy device data
 * into current values, in most cases only when the read returns zero.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using log4net;
using SolsaTra.V1.Module;
using SolsaTra.V1.Module.Faceplate;
using SolsaTra.V1.Module.Gateway;
using SolsaTra.V1.Module.Versions;
using SolsaTra.V1.PI;
using SolsaTra.V1_6_1.Module.Online;
using Norvatec.SyteVo.FSModule.Common.Faceplate;
using Norvatec.SyteVo.FSModule.Common.RI;
using Norvatec.SyteVo.FSModule.Gateway.Common.Faceplate;
using Norvatec.SyteVo.FSModule.Gateway.Common.RI;
using Norvatec.SyteVo.FSRegisterInterface.RegisterInterface;
using Norvatec.SyteVo.FSRouting.BusinessLogic.Common;
using Norvatec.SyteVo.RegisterInterface;
namespace Norvatec.SyteVo.FSModule.Gccl.RI
{
    /// <summary>
    ///     Norvatec.SyteVo.RegisterInterface.FX0GCC1RegisterInterfaceClass_V0_01 with extensions
    /// </summary>
    public sealed class ExtendedFX0GCC1RegisterInterface_V0_01 : FX0GCC1RegisterInterfaceClass_V0_01, IGcclModuleRIRevision1
    {
        /// <summary>
        ///     Standard timeout for data blocks
        /// </summary>
        /// <remarks>
        ///     It has to be 5000 ms to get correct answer from network.
        /// </remarks>
        private const int ReadSingleBlockStandardTimeout = 5000;

        /// <summary>
        /// Routing type written by RouteByte. GetRoutedPIByte treats a routing type of 0 as "not
        /// routed", so this value must stay nonzero for routed bytes to be recognised.
        /// </summary>
        private const int ByteRouting = 2;

        /// <summary>
        /// Used only by ReadOnlineDeviceStatusBlock, which logs failures here instead of throwing.
        /// </summary>
        private static readonly ILog _log = LogManager.GetLogger(typeof(ExtendedFX0GCC1RegisterInterface_V0_01));

        /// <summary>
        /// This is used to fix issue where we couldn't write 
        /// CoID 111 adrID 0 offset 799 -----> changes to 
        /// CoID 111 adrID 2 offset 0
        /// By creating a virtual blocks CoID 999 to issue write block.
        /// </summary>
        private readonly VirtualBlockClass _virtStringBlock;

        public ExtendedFX0GCC1RegisterInterface_V0_01()
        {
            // The virtual block is given this instance as owner and number 999. It is created
            // before AfterConstruction runs, so the field is already set for anything that step
            // touches.
            _virtStringBlock = new VirtualBlockClass(this, BlockClass.BlockType.Parameter, "VirtualBlock", 999);
            // Set before AfterConstruction so the base class already holds the 5000 ms timeout
            // while it finishes initialising.
            StandardTimeout = ReadSingleBlockStandardTimeout;
            AfterConstruction();
        }

        public override string DeviceName => "Contoso GCC1";

        /// <summary>
        /// Built from the current SwRelease values. These match the device only after
        /// ReadFirmwareVersion has succeeded or SetFirmwareVersion has filled them.
        /// </summary>
        public override FirmwareVersionClass GetFirmwareVersion()
        {
            return new FirmwareVersionClass(
                SwRelease.Info.Component.Value,
                SwRelease.Info.Version.Value,
                SwRelease.Info.Revision.Value,
                SwRelease.Info.Build.Value);
        }

        /// <summary>
        /// Part 2 is empty, so this yields ConfigPart1 followed by CCLinkCfg, in that order.
        /// </summary>
        protected override IEnumerable<BlockClass> GetSCIDBlocks()
        {
            return GWPart1ConfigurationBlocks.Concat(GWPart2ConfigurationBlocks);
        }

        public void SetCommunicationState(CommunicationState newCommState)
        {
            // We need this method to be public, because we need this to be accessible from sub modules,
            // and this method is protected virtual inside this class.
            CommState = newCommState;
        }

        /// <summary>
        /// Only the Status block is treated as a status block; GetStatusBitParam reads its bits.
        /// </summary>
        protected override IList<BlockClass> GetStatusBlocks()
        {
            return new BlockClass[]
            {
                Status
            };
        }

        /// <summary>
        /// Are there ANY GCC1 specific blocks that need to be read when going online?
        /// </summary>
        protected override bool ShouldLoadBlock(BlockClass aBlock, DataAccessType aPersistenceMode)
        {
            // A block loads if the base rule asks for it or if it is one of the five UI
            // configuration blocks. Adding a block to UIConfigurationBlocks therefore makes it
            // load as well.
            return base.ShouldLoadBlock(aBlock, aPersistenceMode) || UIConfigurationBlocks.Contains(aBlock);

        }

        public IEnumerable<BlockClass> GWPart1ConfigurationBlocks
        {
            get
            {
                // An iterator, so each enumeration yields the same two block instances again
                // rather than a stored list.
                yield return ConfigPart1;
                yield return CCLinkCfg;
            }
        }

        public IEnumerable<BlockClass> GWPart2ConfigurationBlocks
        {
            // GCCL doesn't have part2 block (yet)
            get {
                return Enumerable.Empty<BlockClass>();
            }
        }

        /// <summary>
        ///     True, if AlarmBitMask is part of Config data sent to UGate, if false, telegram data is sent instead
        /// </summary>
        private bool _isAlarmBitMaskPartOfConfig;

        public bool IsAlarmBitMaskPartOfConfig {
            get { return _isAlarmBitMaskPartOfConfig; }
            set {
                // The event fires only on a real change; assigning the current value again raises
                // nothing.
                if (_isAlarmBitMaskPartOfConfig != value) {
                    _isAlarmBitMaskPartOfConfig = value;
                    Misc.Utils.EventHelper.Fire(IsAlarmBitMaskPartOfConfigChanged);
                }
            }
        }

        public event Action IsAlarmBitMaskPartOfConfigChanged;

        public void PrepareDeviceConfiguration(SolsaTra.V1.Module.ModuleType.TypeCode typeCode, int majorFirmwareVersion)
        {
            //Configuration Norvatec.SyteVo.RegisterInterface.B34HeaderClass 
            ConfigPart1.ConfigCheck.CheckTypeKey_DeviceName.Value = (long) typeCode.DesignationOfUnit;
            // Each type-code member is cast to long and copied into the matching check-type key
            // field. NumberSample and ModuleId are assigned without a cast.
            ConfigPart1.ConfigCheck.CheckTypeKey_SafetyCategory.Value = (long) typeCode.SafetyCategory;
            ConfigPart1.ConfigCheck.CheckTypeKey_ModuleType.Value = (long) typeCode.ModuleType;
            ConfigPart1.ConfigCheck.CheckTypeKey_NumberInputs.Value = (long) typeCode.NumberInputs;
            ConfigPart1.ConfigCheck.CheckTypeKey_NumberOutputs.Value = (long) typeCode.NumberOutputs;
            ConfigPart1.ConfigCheck.CheckTypeKey_Version.Value = (long) typeCode.Version;
            ConfigPart1.ConfigCheck.CheckTypeKey_connectivity.Value = (long) typeCode.Connectivity;
            ConfigPart1.ConfigCheck.CheckTypeKey_DeviceKind.Value = (long) typeCode.DeviceKind;
            ConfigPart1.ConfigCheck.CheckTypeKey_NumberSample.Value = typeCode.NumberSample;
            ConfigPart1.ConfigCheck.CheckTypeKey_ModuleID.Value = typeCode.ModuleId;
            // Only the major firmware version is stored as the required version.
            ConfigPart1.ConfigCheck.RequiredVer_Version.Value = majorFirmwareVersion;
            // Reserved1 is set explicitly so it holds zero before the CRC fields of ConfigPart1
            // are computed just below. The CRC call must stay after every assignment in this
            // method.
            ConfigPart1.ConfigCheck.CheckTypeKey_Reserved1.Value = 0;

            // Block CRC1 for Config Data
            RIHelper.CalculateBlockCrc(ConfigPart1, ConfigPart1.CfgCrc1.Part1_High, ConfigPart1.CfgCrc1.Part1_Low);
        }


        public IEnumerable<BlockClass> UIConfigurationBlocks
        {
            get
            {
                // ShouldLoadBlock tests membership in this list, so these five blocks are loaded
                // when going online in addition to the base selection.
                yield return CloneOfRoutingBlock;
                yield return SerialNumber;
                yield return SwRelease;
                yield return HwRelease;
                yield return CCLinkStatus;
            }
        }

        #region GCCL specific functions

        public void PrepareDeviceConfigurationCCLink()
        {
            // Fills CCLinkCfg's part-2 CRC fields from the block. Call it after changing CCLinkCfg
            // values such as ConfigNumberOfOccupiedStations so the stored check matches.
            RIHelper.CalculateBlockCrc(CCLinkCfg, CCLinkCfg.CfgCrc2.Part2_High, CCLinkCfg.CfgCrc2.Part2_Low);
        }

        public int ConfigNumberOfOccupiedStations
        {
            get
            {
                return (int) CCLinkCfg.CCLinkDevice.NumberOfOccupiedStations.Value;
            }
            set
            {
                // This setter does not clamp; the Min and Max properties below expose the
                // parameter's limits for callers to check against.
                CCLinkCfg.CCLinkDevice.NumberOfOccupiedStations.Value = value;
            }
        }

        public int ConfigNumberOfOccupiedStationsMin
        {
            get
            {
                return (int) CCLinkCfg.CCLinkDevice.NumberOfOccupiedStations.MinValue;
            }
        }

        public int ConfigNumberOfOccupiedStationsMax
        {
            get
            {
                return (int) CCLinkCfg.CCLinkDevice.NumberOfOccupiedStations.MaxValue;
            }
        }

        public void ReadOnlineDeviceStatusBlock()
        { 
            try
            {
                // The timeout scales with the block's byte size. A nonzero result or an exception
                // is only logged, so the current values, and the Status properties built on them,
                // keep their previous contents.
                var error = CCLinkStatus.Read(RIHelper.CalculateSBusTimeout(CCLinkStatus.ByteSize));

                if (error != 0)
                {
                    _log.Warn("Failed to read the status block. Error code is: " + error);
                }
                else
                {
                    // Device data is copied into current values only after a successful read.
                    CCLinkStatus.DeviceToCurrent();
                }
            }
            catch (Exception ex)
            {
                _log.Warn("Failed to read the status block.", ex);
            }
        }

        public int StatusDeviceAddress
        {
            get
            {
                // Reads current values, which reflect the device only after a successful
                // ReadOnlineDeviceStatusBlock.
                return (int) CCLinkStatus.CCLinkDeviceStatus.StatusStationNumber.Value;
            }
        }

        public int StatusNumberOfOccupiedStations
        {
            get
            {
                return (int) CCLinkStatus.CCLinkDeviceStatus.StatusNumberOfOccupiedStations.Value;
            }
        }

        public int StatusTransmissionSpeed
        {
            get
            {
                return (int) CCLinkStatus.CCLinkDeviceStatus.StatusTransmissionSpeed.Value;
            }
        }

        #endregion

        #region Routing

        public void SetupNetworkToCpuRouting(int optimizationBasedOffset, int gatewayBasedOffset)
        {
            // Stores gateway offset + 1 so that 0 can mean "unused"; for example, gateway offset 0
            // is stored as 1.
            ConfigPart1.RtgNetIn[optimizationBasedOffset].Network_Dest.Value = gatewayBasedOffset + 1;
        }

        public void RemoveRemainingNetworkToCpuRoutings(int startOptimizationBasedOffset)
        {
            // Clears every entry from the start offset to the end of the table; a start of 3
            // clears index 3 through the last entry.
            for (var i = startOptimizationBasedOffset; i < ConfigPart1.RtgNetIn.Length; ++i)
            {
                ConfigPart1.RtgNetIn[i].Network_Dest.Value = 0;
            }
        }

        public void SetRxUpdateInterval(int updateInterval)
        {
            var configPackages = ConfigPart1.SbusPlusCfg.Packages_ToMu;

            // Maps the interval to a package count in steps of 10: 0→0, 1–10→1, 15→2, 50→5.
            // Negative values take the first range and give 1. Values above 50 match no branch and
            // leave the previous count unchanged.
            if (updateInterval == 0)
            {
                configPackages.Value = 0;
            }
            else if (updateInterval <= 10)
            {
                configPackages.Value = 1;
            }
            else if (updateInterval <= 20)
            {
                configPackages.Value = 2;
            }
            else if (updateInterval <= 30)
            {
                configPackages.Value = 3;
            }
            else if (updateInterval <= 40)
            {
                configPackages.Value = 4;
            }
            else if (updateInterval <= 50)
            {
                configPackages.Value = 5;
            }
        }

        /// <summary>
        /// Inverse of SetRxUpdateInterval, so the result is always a multiple of 10; setting 15
        /// reads back as 20.
        /// </summary>
        public int GetRxUpdateInterval() => (int)ConfigPart1.SbusPlusCfg.Packages_ToMu.Value * 10;

        public void RouteByte(ByteLocation cpuByte, int gatewayBasedOffset, SourceType gatewaySourceType)
        {
            // The register is chosen by gateway offset, and RouteByte fills it from the CPU side.
            var routingRegister = CloneOfRoutingBlock.RtgReg[gatewayBasedOffset];

            routingRegister.Src_AddrID.Value = (int)cpuByte.SourceType;
            routingRegister.Src_Offset.Value = cpuByte.Offset;
            routingRegister.RtgType_RtType.Value = ByteRouting;
            routingRegister.Dst_AddrID.Value = (int)gatewaySourceType;
            // The destination offset starts at 0. SetupDeviceRouting writes the real offset, so it
            // has to run after RouteByte for the same gateway offset.
            routingRegister.Dst_Offset.Value = 0;
        }

        public void UnrouteByte(int gatewayBasedOffset)
        {
            // Resets the whole register, which also makes the routing type 0. Any RtgNetOut entry
            // pointing at this register is not touched here.
            CloneOfRoutingBlock.RtgReg[gatewayBasedOffset].SetToDefault();
        }

        public ByteLocation? GetRoutedPIByte(int gatewayBasedOffset)
        {
            var routingRegister = CloneOfRoutingBlock.RtgReg[gatewayBasedOffset];

            // Routing type 0 marks an unused register, so null means no PI byte is routed to this
            // gateway offset.
            if (routingRegister.RtgType_RtType.Value == 0) return null;

            // Whether the location is an input is derived from the source address ID rather than
            // stored.
            var isInputSourceType = SourceTypeHelper.IsInputSourceType((int) routingRegister.Src_AddrID.Value);
            return new ByteLocation((SourceType)(int) routingRegister.Src_AddrID.Value, (int) routingRegister.Src_Offset.Value, isInputSourceType);
        }

        public void SetupDeviceRouting(int optimizationBasedOffset, int gatewayBasedOffset)
        {
            // Links both directions. For example, optimization offset 4 and gateway offset 2 give
            // RtgNetOut[4] = 3 and RtgReg[2].Dst_Offset = 4.
            ConfigPart1.RtgNetOut[optimizationBasedOffset].Network_Dest.Value = gatewayBasedOffset + 1;
            CloneOfRoutingBlock.RtgReg[gatewayBasedOffset].Dst_Offset.Value = optimizationBasedOffset;
        }

        public void RemoveDeviceRouting(int gatewayBasedOffset)
        {
            // Only the register's destination offset is zeroed; the RtgNetOut entry pointing here
            // stays set until RemoveRemainingDeviceRoutings clears it.
            CloneOfRoutingBlock.RtgReg[gatewayBasedOffset].Dst_Offset.Value = 0;
        }

        public void RemoveRemainingDeviceRoutings(int startOptimizationBasedOffset)
        {
            for (var i = startOptimizationBasedOffset; i < ConfigPart1.RtgNetOut.Length; ++ i)
            {
                ConfigPart1.RtgNetOut[i].Network_Dest.Value = 0;
            }
        }

        public RoutingInfo GetDeviceRouting(int optimizationBasedOffset)
        {
            // Returns null when the entry at this offset holds 0, meaning it is unused.
            return GetDeviceRouting(ConfigPart1.RtgNetOut[optimizationBasedOffset]);
        }

        public IEnumerable<RoutingInfo> DeviceRoutings
        {
            get
            {
                // Yields lazily, in table order, one RoutingInfo for each nonzero RtgNetOut entry;
                // unused entries are skipped.
                foreach (var routingRegister in ConfigPart1.RtgNetOut)
                {
                    var routingInfo = GetDeviceRouting(routingRegister);
                    if (routingInfo != null) yield return routingInfo;
                }
            }
        }

        private RoutingInfo GetDeviceRouting(B4RtgNetOutClass register)
        {
            var gatewayRegIndex = (int) register.Network_Dest.Value;
            // 0 means "no route". Any other value is a one-based index, so 3 selects RtgReg[2].
            if (gatewayRegIndex == 0) return null;
                
            var gatewayBasedOffset = gatewayRegIndex - 1;
            var gatewayRegister = CloneOfRoutingBlock.RtgReg[gatewayBasedOffset];

            var isInputSourceType = SourceTypeHelper.IsInputSourceType((int) gatewayRegister.Src_AddrID.Value);

            var sourceByte = new ByteLocation((SourceType)(int) gatewayRegister.Src_AddrID.Value,
                (int) gatewayRegister.Src_Offset.Value, isInputSourceType);

           // The destination offset is the gateway register index, not the register's Dst_Offset,
           // and the destination is always flagged as an input.
           var destinationByte = new ByteLocation((SourceType)(int) gatewayRegister.Dst_AddrID.Value, gatewayBasedOffset,
                true); 

            return new RoutingInfo(sourceByte, destinationByte);
        }

        public void SetTxUpdateInterval(int updateInterval)
        {
            // Uses the same interval-to-package mapping as SetRxUpdateInterval, but for
            // Packages_FromMu.
            var configPackages = ConfigPart1.SbusPlusCfg.Packages_FromMu;

            if (updateInterval == 0)
            {
                configPackages.Value = 0;
            }
            else if (updateInterval <= 10)
            {
                configPackages.Value = 1;
            }
            else if (updateInterval <= 20)
            {
                configPackages.Value = 2;
            }
            else if (updateInterval <= 30)
            {
                configPackages.Value = 3;
            }
            else if (updateInterval <= 40)
            {
                configPackages.Value = 4;
            }
            else if (updateInterval <= 50)
            {
                configPackages.Value = 5;
            }
        }

        /// <summary>
        /// Multiplies the package count by 10, as GetRxUpdateInterval does.
        /// </summary>
        public int GetTxUpdateInterval() => (int)ConfigPart1.SbusPlusCfg.Packages_FromMu.Value * 10;

        public void MoveSourceOffset(int currentSrcOffset, int newSrcOffset)
        {
            // Every register whose source offset matches is moved, whatever its source address ID,
            // so several registers may change in one call.
            foreach (var routingRegister in CloneOfRoutingBlock.RtgReg)
            {
                if (routingRegister.Src_Offset.Value == currentSrcOffset)
                {
                    routingRegister.Src_Offset.Value = newSrcOffset;
                }
            }
        }

        public void OnSourceTypeChanged(SourceType newSourceType)
        {
            foreach (var dstRouteRegister in CloneOfRoutingBlock.RtgReg)
            {
                // Registers with a zero destination address are unrouted and keep 0, so they
                // remain recognisable as unused.
                if (dstRouteRegister.Dst_AddrID.Value != 0) // it is routed
                {
                    dstRouteRegister.Dst_AddrID.Value = (int) newSourceType;
                }
            }
        }

        #endregion

        #region Faceplate

        public LedStyle GetMSLedStyle(IOnlineMonitorTick tick)
        {
            // Reads from the current LEDMonitor values, which come from the last ReadLeds or
            // ClearLeds, not from a fresh device read.
            var redValue = GatewayCommonLedBehavior.GetLedValue(LEDMonitor.LEDMonitorRegister.State_Led_Ms_red);
            var greenValue = GatewayCommonLedBehavior.GetLedValue(LEDMonitor.LEDMonitorRegister.State_Led_Ms_green);

            return MSLedStyleEvaluator.Evaluate(redValue, greenValue, tick);
        }

        public LedStyle GetPowerLedStyle(IOnlineMonitorTick tick)
        {
            // The power LED is evaluated from its green value alone.
            return GatewayCommonLedBehavior.GetPowerLedStyleCore(GatewayCommonLedBehavior.GetLedValue(LEDMonitor.LEDMonitorRegister.State_Led_Pwr_green));
        }

        public LedStyle GetNetLedStyle(IOnlineMonitorTick tick)
        {
			var redValue = GatewayCommonLedBehavior.GetLedValue(LEDMonitor.LEDMonitorRegister.State_Led_Net_red);
            var greenValue = GatewayCommonLedBehavior.GetLedValue(LEDMonitor.LEDMonitorRegister.State_Led_Net_green);

            return GatewayCommonLedBehavior.GetNetLedStyleCore(redValue, greenValue, tick);
        }


        public void ClearLeds()
        {
            // Replaces the device data with a zeroed array of the block's size and copies it to
            // current, so every LED getter sees zero values without touching the device.
            LEDMonitor.DeviceBinaryData = new byte[LEDMonitor.ByteSize];
            LEDMonitor.DeviceToCurrent();
        }

        public void ReadLeds()
        {
            // The Read result is not checked; DeviceToCurrent runs in every case.
            LEDMonitor.Read(RIHelper.CalculateSBusTimeout(LEDMonitor.ByteSize));
            LEDMonitor.DeviceToCurrent();
        }

        #endregion

        #region Online functionality

        /// <summary>
        /// CCLink module is narrow. 
        /// There are no different device and master addresses
        /// </summary>
        public void SetDeviceAddress(int deviceAddress, int subAddress)
        {
            // Both values are stored as given, without checks.
            DeviceAddress = deviceAddress;
            SubAddress = subAddress;
        }

        /// <inheritdoc />
        public string DefaultFirmwareVersion =>
            FirmwareVersion.ToString(
                (byte) SwRelease.Info.Component.DefaultValue,
                (byte) SwRelease.Info.Version.DefaultValue,
                (byte) SwRelease.Info.Revision.DefaultValue,
                (byte) SwRelease.Info.Build.DefaultValue);

		/// <inheritdoc />
        public bool ReadFirmwareVersion()
        {
            // A zero result means success: the data is copied to current and true is returned.
            // Otherwise false is returned and the current values stay unchanged.
            if (SwRelease.Read(RIHelper.CalculateSBusTimeout(SwRelease.ByteSize)) == 0)
            {
                SwRelease.DeviceToCurrent();
                return true;
            }

            return false;
        }

        protected override void SetFirmwareVersion(FirmwareVersionClass firmwareVersion)
        {
            // Writes the four parts into current values, which GetFirmwareVersion reads back.
            var info = SwRelease.Info;
            info.Component.Value = firmwareVersion.Component;
            info.Version.Value = firmwareVersion.Version;
            info.Revision.Value = firmwareVersion.Revision;
            info.Build.Value = firmwareVersion.Build;
        }

        /// <inheritdoc />
        public HardwareVersion HardwareVersion
        {
            get
            {
                var currentMajor = HwRelease.HwVer.Maj.Value;
                var currentMinor = HwRelease.HwVer.Min.Value;
                return new HardwareVersion(currentMajor, currentMinor);
            }
        }

        /// <inheritdoc />
        public HardwareVersion DefaultHardwareVersion
        {
            get
            {
                // Built from DefaultValue, not Value, so this result does not depend on any device
                // read.
                var defaultMajor = HwRelease.HwVer.Maj.DefaultValue;
                var defaultMinor = HwRelease.HwVer.Min.DefaultValue;
                return new HardwareVersion(defaultMajor, defaultMinor);
            }
        }

        /// <inheritdoc />
        public bool ReadHardwareVersion()
        {
            // Same pattern as ReadFirmwareVersion: current hardware values change only when the
            // read returns zero.
            if (HwRelease.Read(RIHelper.CalculateSBusTimeout(HwRelease.ByteSize)) == 0)
            {
                HwRelease.DeviceToCurrent();
                return true;
            }

            return false;
        }

        /// <inheritdoc />
        public SerialNumber SerialNumberValue
        {
            get
            {
                // Assembled from the three current serial-number segments, valid once
                // ReadSerialNumber has succeeded.
                var year = SerialNumber.SerNo.Segment_Year.Value;
                var week = SerialNumber.SerNo.Segment_Week.Value;
                var number = SerialNumber.SerNo.Segment_IncrementalNumber.Value;

                return new SerialNumber(year, week, number);
            }
        }

        /// <inheritdoc />
        public SerialNumber DefaultSerialNumberValue
        {
            get
            {
                var year = SerialNumber.SerNo.Segment_Year.DefaultValue;
                var week = SerialNumber.SerNo.Segment_Week.DefaultValue;
                var number = SerialNumber.SerNo.Segment_IncrementalNumber.DefaultValue;

                return new SerialNumber(year, week, number);
            }
        }

        /// <inheritdoc />
        public bool ReadSerialNumber()
        {
            // Same zero-means-success pattern as the other Read methods.
            if (SerialNumber.Read(RIHelper.CalculateSBusTimeout(SerialNumber.ByteSize)) == 0)
            {
                SerialNumber.DeviceToCurrent();
                return true;
            }

            return false;
        }

        #endregion

        #region Changes in Report possible required hence added virtual block to issue write

        /// <summary>
        /// Returns the single block numbered 999 that was created in the constructor; every call
        /// gives the same instance.
        /// </summary>
        public VirtualBlockClass VirtStringBlock { get { return _virtStringBlock; } }

        #endregion Changes in Report possible required hence added virtual block to issue write

        /// <inheritdoc />
        public IntParamClass GetStatusBitParam(FSModule.Gateway.Common.RI.StatusBitType type)
        {
            // Maps each status-bit kind to a parameter of the Status register. Kinds not listed
            // return null, so callers must handle null.
            switch (type)
            {
                case StatusBitType.ErrorCodeExists:
                    return Status.StatusRegister.Status_ErrorHistoryEntryExist;
                case StatusBitType.ExternalStatus:
                    return Status.StatusRegister.Status_ExternalStatus;
                case StatusBitType.InternalStatus:
                    return Status.StatusRegister.Status_InternalStatus;
                case StatusBitType.ModuleConfigValidity:
                    return Status.StatusRegister.Status_ModuleCfgValid;
                case StatusBitType.ModuleInputStatus:
                    return Status.StatusRegister.Status_ModuleInputStatus;
                case StatusBitType.ModuleOperatingStatus:
                    return Status.StatusRegister.Status_ModuleOperatingStat;
                case StatusBitType.ModuleOutputStatus:
                    return Status.StatusRegister.Status_ModuleOutputStatus;
                default:
                    return null;
            }
        }

        /// <inheritdoc />
        public void SetDeviceTypeKey(SolsaTra.V1.Module.ModuleType.TypeCode typeCode)
        {
            // Typekey block
            TypeKey.Atab.TypeKey_DeviceName.Value = (long)typeCode.DesignationOfUnit;
            // Mirrors the check-type key fields written by PrepareDeviceConfiguration, but into
            // the TypeKey block, with no required version and no CRC step afterwards.
            TypeKey.Atab.TypeKey_SafetyCategory.Value = (long)typeCode.SafetyCategory;
            TypeKey.Atab.TypeKey_ModuleType.Value = (long)typeCode.ModuleType;
            TypeKey.Atab.TypeKey_NumberInputs.Value = (long)typeCode.NumberInputs;
            TypeKey.Atab.TypeKey_NumberOutputs.Value = (long)typeCode.NumberOutputs;
            TypeKey.Atab.TypeKey_Version.Value = (long)typeCode.Version;
            TypeKey.Atab.TypeKey_connectivity.Value = (long)typeCode.Connectivity;
            TypeKey.Atab.TypeKey_DeviceKind.Value = (long)typeCode.DeviceKind;
            TypeKey.Atab.TypeKey_Reserved1.Value = 0;
            TypeKey.Atab.TypeKey_NumberSample.Value = typeCode.NumberSample;
            TypeKey.Atab.TypeKey_ModuleID.Value = typeCode.ModuleId;
        }
    }
}
