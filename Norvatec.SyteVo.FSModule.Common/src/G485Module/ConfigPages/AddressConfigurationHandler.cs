namespace Norvatec.SyteVo.FSModule.G485Module.ConfigPages
{
    /// <summary>Whether the user sets the gateway's device address in the tool.</summary>
    public abstract class AddressConfigurationHandler
    {
        public abstract bool IsAddressConfigurationHandlerSupported();
    }
}
