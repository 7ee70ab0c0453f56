namespace Norvatec.SyteVo.FSRegisterInterface.RegisterInterface
{
    /// <summary>
    /// Communication state of a device register interface.
    /// </summary>
    public enum CommunicationState
    {
        Offline,
        Connecting,
        Online
    }

    /// <summary>
    /// Where block data is loaded from: the device when going online, or the saved project.
    /// </summary>
    public enum DataAccessType
    {
        Device,
        Project
    }
}
