namespace Norvatec.SyteVo.FSRegisterInterface.RegisterInterface
{
    /// <summary>
    /// The register interface of one device type.
    /// </summary>
    public interface IDeviceRegisterInterface
    {
        string DeviceName { get; }

        FirmwareVersionClass GetFirmwareVersion();

        int ReadBlocks(DataAccessType aAccessType);
    }
}
