namespace Norvatec.SyteVo.FSRegisterInterface.RegisterInterface
{
    /// <summary>
    /// Firmware version as held in a device's software-release block (component letter, version, revision, build).
    /// </summary>
    public class FirmwareVersionClass
    {
        public FirmwareVersionClass(long aComponent, long aVersion, long aRevision, long aBuild)
        {
            Component = aComponent;
            Version = aVersion;
            Revision = aRevision;
            Build = aBuild;
        }

        public long Component { get; }
        public long Version { get; }
        public long Revision { get; }
        public long Build { get; }
    }
}
