using System.Collections.Generic;
using System.Linq;

namespace Norvatec.SyteVo.FSRegisterInterface.RegisterInterface
{
    /// <summary>
    /// Base of a generated device register interface class.
    /// </summary>
    public abstract class DeviceRegisterInterfaceClass : RegisterInterfaceClass, IDeviceRegisterInterface
    {
        private readonly string _deviceName;

        protected DeviceRegisterInterfaceClass(string aDeviceName, string aRIVersion, string aToolVersion)
        {
            _deviceName = aDeviceName;
            RIVersion = aRIVersion;
            ToolVersion = aToolVersion;
        }

        public virtual string DeviceName
        {
            get { return _deviceName; }
        }

        public string RIVersion { get; }
        public string ToolVersion { get; }

        protected CommunicationState CommState { get; set; }

        /// <summary>To be called at the end of the most derived constructor, when all blocks exist.</summary>
        protected void AfterConstruction()
        {
            CommState = CommunicationState.Offline;
        }

        public virtual FirmwareVersionClass GetFirmwareVersion()
        {
            return null;
        }

        protected virtual void SetFirmwareVersion(FirmwareVersionClass aFirmwareVersion)
        {
        }

        /// <summary>The blocks that make up the safety configuration (SCID).</summary>
        protected virtual IEnumerable<BlockClass> GetSCIDBlocks()
        {
            return Enumerable.Empty<BlockClass>();
        }

        /// <summary>The blocks read to show the device status.</summary>
        protected virtual IList<BlockClass> GetStatusBlocks()
        {
            return new BlockClass[0];
        }

        /// <summary>
        /// Whether a block is loaded for the given access: the configuration (SCID) blocks always, the status
        /// blocks only from the device.
        /// </summary>
        protected virtual bool ShouldLoadBlock(BlockClass aBlock, DataAccessType aAccessType)
        {
            return GetSCIDBlocks().Contains(aBlock)
                   || (aAccessType == DataAccessType.Device && GetStatusBlocks().Contains(aBlock));
        }

        /// <summary>
        /// Reads every block to load for the given access from the device and takes the data over into the
        /// current values.
        /// </summary>
        /// <returns>0, or the first error code of a block.</returns>
        public int ReadBlocks(DataAccessType aAccessType)
        {
            var result = 0;
            foreach (var block in Blocks.Where(b => ShouldLoadBlock(b, aAccessType)))
            {
                var error = block.Read(StandardTimeout);
                if (error == 0)
                {
                    block.DeviceToCurrent();
                }
                else if (result == 0)
                {
                    result = error;
                }
            }
            return result;
        }
    }
}
