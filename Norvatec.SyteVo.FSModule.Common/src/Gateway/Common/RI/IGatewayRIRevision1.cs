using System.Collections.Generic;
using Norvatec.SyteVo.FSRegisterInterface.RegisterInterface;
using SolsaTra.V1.Module.Faceplate;
using SolsaTra.V1.Module.Versions;
using SolsaTra.V1.RK512;
using SolsaTra.V1_6_1.Module.Online;

namespace Norvatec.SyteVo.FSModule.Gateway.Common.RI
{
    /// <summary>
    /// Register interface of a gateway module (revision 1).
    /// </summary>
    public interface IGatewayRIRevision1 : IDeviceRegisterInterface
    {
        /// <summary>Blocks of configuration part 1 sent to the device.</summary>
        IEnumerable<BlockClass> GWPart1ConfigurationBlocks { get; }

        /// <summary>Blocks of configuration part 2 sent to the device.</summary>
        IEnumerable<BlockClass> GWPart2ConfigurationBlocks { get; }

        /// <summary>Blocks the tool keeps with the project only (routing clone, identity, status).</summary>
        IEnumerable<BlockClass> UIConfigurationBlocks { get; }

        /// <summary>Writes the type code and the required firmware version into the configuration and seals it with its CRC.</summary>
        void PrepareDeviceConfiguration(SolsaTra.V1.Module.ModuleType.TypeCode typeCode, int majorFirmwareVersion);

        /// <summary>The status bit of the given type, null if the device has none.</summary>
        IntParamClass GetStatusBitParam(StatusBitType type);

        void SetDeviceTypeKey(SolsaTra.V1.Module.ModuleType.TypeCode typeCode);

        string DefaultFirmwareVersion { get; }

        bool ReadFirmwareVersion();

        HardwareVersion HardwareVersion { get; }

        HardwareVersion DefaultHardwareVersion { get; }

        bool ReadHardwareVersion();

        SerialNumber SerialNumberValue { get; }

        SerialNumber DefaultSerialNumberValue { get; }

        bool ReadSerialNumber();

        /// <summary>The proxy to the device while online; null offline.</summary>
        IRK512CommunicationProxy CommunicationProxy { get; set; }

        /// <summary>The device answers at the bus address under the sub-address.</summary>
        void SetDeviceAddress(int deviceAddress, int subAddress);

        void SetCommunicationState(CommunicationState newCommState);

        /// <summary>All LEDs off (offline).</summary>
        void ClearLeds();

        /// <summary>Reads the LED monitor block from the device.</summary>
        void ReadLeds();

        LedStyle GetMSLedStyle(IOnlineMonitorTick tick);

        LedStyle GetPowerLedStyle(IOnlineMonitorTick tick);

        LedStyle GetNetLedStyle(IOnlineMonitorTick tick);
    }
}
