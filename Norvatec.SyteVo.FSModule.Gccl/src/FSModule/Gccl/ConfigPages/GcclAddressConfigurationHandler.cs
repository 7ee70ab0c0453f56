namespace Norvatec.SyteVo.FSModule.Gccl.ConfigPages
{
    /// <summary>
    /// Handles all address configuration related things.
    /// </summary>
    public class GcclAddressConfigurationHandler
        : G485Module.ConfigPages.AddressConfigurationHandler
    {
        #region Overrides of AddressConfigurationHandler

        /// <summary>
        /// This device does not support configuring the address manually.
        /// </summary>
        public override bool IsAddressConfigurationHandlerSupported()
        {
            return false;
        }

        #endregion
    }
}
