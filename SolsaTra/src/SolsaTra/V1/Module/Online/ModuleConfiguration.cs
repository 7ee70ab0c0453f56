using System;
using System.Collections.Generic;

namespace SolsaTra.V1.Module.Online
{
    /// <summary>
    /// This class is used to store the result of the GetModuleConfigurations() method of the IEnhancedModuleConfiguration interface.
    /// </summary>
    [Serializable]
    public class BlockConfiguration
    {
        /// <summary>
        /// One stored block of raw bytes, located by block number and offset. The array is passed
        /// by reference and not copied.
        /// </summary>
        private byte[] _binaryData;
        private int _blockNumber;
        private int _blockOffset;

        public byte[] BinaryData
        {
            get { return _binaryData; }
            set { _binaryData = value; }
        }

        public int BlockNumber
        {
            get { return _blockNumber; }
            set { _blockNumber = value; }
        }

        public int BlockOffset
        {
            get { return _blockOffset; }
            set { _blockOffset = value; }
        }

        public override string ToString()
        {
            return string.Format("Block {0}, Offset {1}", BlockNumber, BlockOffset);
        }
    }

    /// <summary>
    /// This class is used to store the result of the GetModuleConfigurations() method of the IEnhancedModuleConfiguration interface.
    /// </summary>
    [Serializable]
    public class DeviceConfiguration
    {
        /// <summary>
        /// Blocks may be null; ToString then reports 0 blocks.
        /// </summary>
        private IList<BlockConfiguration> _blocks;

        public IList<BlockConfiguration> Blocks
        {
            get { return _blocks; }
            set { _blocks = value; }
        }

        public override string ToString()
        {
            return string.Format("{0} blocks", Blocks == null ? 0 : Blocks.Count);
        }
    }

    /// <summary>
    /// This class is used to store the result of the GetModuleConfigurations() method of the IEnhancedModuleConfiguration interface.
    /// </summary>
    [Serializable]
    public class ModuleDataConfiguration
    {
        /// <summary>
        /// Each part may be null when the module has no such section.
        /// </summary>
        private DeviceConfiguration _gatewayPart1Configuration;
        private DeviceConfiguration _gatewayPart2Configuration;
        private UIConfiguration _uiConfiguration;
        private DeviceConfiguration _xtConfiguration;

        public DeviceConfiguration GatewayPart1Configuration
        {
            get { return _gatewayPart1Configuration; }
            set { _gatewayPart1Configuration = value; }
        }

        public DeviceConfiguration GatewayPart2Configuration
        {
            get { return _gatewayPart2Configuration; }
            set { _gatewayPart2Configuration = value; }
        }

        /// <summary>
        /// This property holds the optional UIConfiguration object, e. g. for automatic Rollup lists.
        /// </summary>
        public UIConfiguration UIConfiguration
        {
            get { return _uiConfiguration; }
            set { _uiConfiguration = value; }
        }


        public DeviceConfiguration XTConfiguration
        {
            get { return _xtConfiguration; }
            set { _xtConfiguration = value; }
        }
    }

    /// <summary>
    /// This class is used to store the result of the GetModuleConfigurations() method of the IEnhancedModuleConfiguration interface.
    /// </summary>
    [Serializable]
    public class UIConfiguration
    {
        /// <summary>
        /// Raw UI data stored as given, with no checks.
        /// </summary>
        private byte[] _binaryData;

        public byte[] BinaryData
        {
            get { return _binaryData; }
            set { _binaryData = value; }
        }
    }
}
