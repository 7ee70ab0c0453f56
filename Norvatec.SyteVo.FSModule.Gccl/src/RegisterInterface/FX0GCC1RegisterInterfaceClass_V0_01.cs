/*
 * Describes one device's register map as 23 blocks. Each block is created once in the constructor
 * with its number, size, type, access channels, write and read access references and write
 * restriction, and is exposed through a read-only property. Unlike the register properties inside
 * the blocks, these getters do no lazy work: the constructor assigns every field, so after
 * construction no property returns null. The class is abstract, so only a derived class can be
 * instantiated; its constructor chains to this one, which passes three fixed strings to
 * DeviceRegisterInterfaceClass before any block is built.
 */
#pragma warning disable 1591


namespace Norvatec.SyteVo.RegisterInterface
{
    public abstract class FX0GCC1RegisterInterfaceClass_V0_01 : Norvatec.SyteVo.FSRegisterInterface.RegisterInterface.DeviceRegisterInterfaceClass
    {
        /// <summary>
        /// Set once in the constructor and never reassigned in this class; the block object creates
        /// its own registers when its properties are first read.
        /// </summary>
        private Block4Class _ConfigPart1;
        public Block4Class ConfigPart1
        { 
            get { return _ConfigPart1;} 
        }
    
        private Block6Class _TypeKey;
        public Block6Class TypeKey
        { 
            get { return _TypeKey;} 
        }
    
        private Block9Class _Capability;
        public Block9Class Capability
        { 
            get { return _Capability;} 
        }
    
        private Block10Class _SerialNumber;
        public Block10Class SerialNumber
        { 
            get { return _SerialNumber;} 
        }
    
        private Block11Class _SwRelease;
        public Block11Class SwRelease
        { 
            get { return _SwRelease;} 
        }
    
        private Block12Class _HwRelease;
        public Block12Class HwRelease
        { 
            get { return _HwRelease;} 
        }
    
        private Block14Class _Status;
        public Block14Class Status
        { 
            get { return _Status;} 
        }
    
        private Block15Class _OperationStates;
        public Block15Class OperationStates
        { 
            get { return _OperationStates;} 
        }
    
        private Block16Class _ErrorHistoryItem;
        public Block16Class ErrorHistoryItem
        { 
            get { return _ErrorHistoryItem;} 
        }
    
        private Block17Class _ControlBlock;
        public Block17Class ControlBlock
        { 
            get { return _ControlBlock;} 
        }
    
        private Block18Class _ForceEnableBlock;
        public Block18Class ForceEnableBlock
        { 
            get { return _ForceEnableBlock;} 
        }
    
        private Block19Class _ProcessDataForceBlock;
        public Block19Class ProcessDataForceBlock
        { 
            get { return _ProcessDataForceBlock;} 
        }
    
        private Block20Class _ErrorForceValueBlock;
        public Block20Class ErrorForceValueBlock
        { 
            get { return _ErrorForceValueBlock;} 
        }
    
        private Block21Class _IOMonitor;
        public Block21Class IOMonitor
        { 
            get { return _IOMonitor;} 
        }
    
        private Block23Class _LEDMonitor;
        public Block23Class LEDMonitor
        { 
            get { return _LEDMonitor;} 
        }
    
        private Block30Class _LocationStatus;
        public Block30Class LocationStatus
        { 
            get { return _LocationStatus;} 
        }
    
        private Block31Class _ModuleStatus;
        public Block31Class ModuleStatus
        { 
            get { return _ModuleStatus;} 
        }
    
        private Block32Class _Crc;
        public Block32Class Crc
        { 
            get { return _Crc;} 
        }
    
        private Block33Class _SystemMem;
        public Block33Class SystemMem
        { 
            get { return _SystemMem;} 
        }
    
        private Block99Class _Identity;
        public Block99Class Identity
        { 
            get { return _Identity;} 
        }
    
        private Block100Class _CloneOfRoutingBlock;
        public Block100Class CloneOfRoutingBlock
        { 
            get { return _CloneOfRoutingBlock;} 
        }
    
        private Block102Class _CCLinkCfg;
        public Block102Class CCLinkCfg
        { 
            get { return _CCLinkCfg;} 
        }
    
        private Block103Class _CCLinkStatus;
        public Block103Class CCLinkStatus
        { 
            get { return _CCLinkStatus;} 
        }
    
        /// <summary>
        /// The three fixed strings reach DeviceRegisterInterfaceClass before any block exists,
        /// because the base constructor runs first.
        /// </summary>
        public FX0GCC1RegisterInterfaceClass_V0_01(): base(
            "E_Xxxxx",
            "0.01",
            "V1.09.0")
        {
            // Arguments in order: this interface, block type, name, block number, block size, an
            // int[2] index array, four access-channel flags, write and read access references, and
            // write restriction. Every call here uses { 0, 0 } for the index array, "Operator" as
            // the read reference and false for the last two channel flags, and the number always
            // matches the digit in the class name, e.g. 4 for Block4Class. Size 224 matches block
            // 4's registers, whose third arguments sum to 1792 = 8 × 224.
            _ConfigPart1 = new Block4Class(this, Block4Class.BlockType.HighPrio, "ConfigPart1", 4, 224, 
                new int[2] { 0, 0,  }, 
                new bool[4] { true, false, false, false, }, 
                "AuthorizedClient", "Operator", Block4Class.WriteAccessRestriction.NoRestriction);
            // Block6Class.BlockType and Block6Class.WriteAccessRestriction are the nested
            // BlockClass enums reached through the derived class name, so every block uses the
            // same types. TypeKey shares write reference "Production" and restriction ConfigMode
            // with SerialNumber.
            _TypeKey = new Block6Class(this, Block6Class.BlockType.Production, "TypeKey", 6, 8, 
                new int[2] { 0, 0,  }, 
                new bool[4] { true, false, false, false, }, 
                "Production", "Operator", Block6Class.WriteAccessRestriction.ConfigMode);
            // The blocks with channel flags { true, true, false, false } are Capability, Status,
            // ControlBlock, ForceEnableBlock, ProcessDataForceBlock, ErrorForceValueBlock,
            // IOMonitor, LEDMonitor, Identity and CloneOfRoutingBlock; all others set only the
            // first flag.
            _Capability = new Block9Class(this, Block9Class.BlockType.General, "Capability", 9, 4, 
                new int[2] { 0, 0,  }, 
                new bool[4] { true, true, false, false, }, 
                "NoAccess", "Operator", Block9Class.WriteAccessRestriction.ModuleModeNetworkMode);
            // Size 4 matches Block10Class, whose single register takes 32 = 8 × 4.
            _SerialNumber = new Block10Class(this, Block10Class.BlockType.Identification, "SerialNumber", 10, 4, 
                new int[2] { 0, 0,  }, 
                new bool[4] { true, false, false, false, }, 
                "Production", "Operator", Block10Class.WriteAccessRestriction.ConfigMode);
            // Every block with write reference "NoAccess" pairs it with ModuleModeNetworkMode,
            // from Capability through CCLinkStatus.
            _SwRelease = new Block11Class(this, Block11Class.BlockType.Diagnosis, "SwRelease", 11, 4, 
                new int[2] { 0, 0,  }, 
                new bool[4] { true, false, false, false, }, 
                "NoAccess", "Operator", Block11Class.WriteAccessRestriction.ModuleModeNetworkMode);
            // Size 4 matches Block12Class's two registers: 16 + 16 = 32 = 8 × 4.
            _HwRelease = new Block12Class(this, Block12Class.BlockType.Diagnosis, "HwRelease", 12, 4, 
                new int[2] { 0, 0,  }, 
                new bool[4] { true, false, false, false, }, 
                "NoAccess", "Operator", Block12Class.WriteAccessRestriction.ModuleModeNetworkMode);
            _Status = new Block14Class(this, Block14Class.BlockType.Diagnosis, "Status", 14, 4, 
                new int[2] { 0, 0,  }, 
                new bool[4] { true, true, false, false, }, 
                "NoAccess", "Operator", Block14Class.WriteAccessRestriction.ModuleModeNetworkMode);
            // Size 2 matches Block15Class's single register, which takes 16.
            _OperationStates = new Block15Class(this, Block15Class.BlockType.Diagnosis, "OperationStates", 15, 2, 
                new int[2] { 0, 0,  }, 
                new bool[4] { true, false, false, false, }, 
                "NoAccess", "Operator", Block15Class.WriteAccessRestriction.ModuleModeNetworkMode);
            // ErrorHistoryItem is the only block of type HighestPrio.
            _ErrorHistoryItem = new Block16Class(this, Block16Class.BlockType.HighestPrio, "ErrorHistoryItem", 16, 4, 
                new int[2] { 0, 0,  }, 
                new bool[4] { true, false, false, false, }, 
                "NoAccess", "Operator", Block16Class.WriteAccessRestriction.ModuleModeNetworkMode);
            // ControlBlock is the only block with "Operator" as its write reference that uses a
            // restriction other than NoRestriction, namely InterfaceChannel1andChannel2.
            _ControlBlock = new Block17Class(this, Block17Class.BlockType.Diagnosis, "ControlBlock", 17, 4, 
                new int[2] { 0, 0,  }, 
                new bool[4] { true, true, false, false, }, 
                "Operator", "Operator", Block17Class.WriteAccessRestriction.InterfaceChannel1andChannel2);
            // Size 2 matches Block18Class's single register, which takes 16.
            _ForceEnableBlock = new Block18Class(this, Block18Class.BlockType.General, "ForceEnableBlock", 18, 2, 
                new int[2] { 0, 0,  }, 
                new bool[4] { true, true, false, false, }, 
                "NoAccess", "Operator", Block18Class.WriteAccessRestriction.ModuleModeNetworkMode);
            // Size 50 matches Block19Class's 25 registers of 16 each: 25 × 16 = 400 = 8 × 50.
            _ProcessDataForceBlock = new Block19Class(this, Block19Class.BlockType.General, "ProcessDataForceBlock", 19, 50, 
                new int[2] { 0, 0,  }, 
                new bool[4] { true, true, false, false, }, 
                "NoAccess", "Operator", Block19Class.WriteAccessRestriction.ModuleModeNetworkMode);
            _ErrorForceValueBlock = new Block20Class(this, Block20Class.BlockType.General, "ErrorForceValueBlock", 20, 4, 
                new int[2] { 0, 0,  }, 
                new bool[4] { true, true, false, false, }, 
                "NoAccess", "Operator", Block20Class.WriteAccessRestriction.ModuleModeNetworkMode);
            _IOMonitor = new Block21Class(this, Block21Class.BlockType.Diagnosis, "IOMonitor", 21, 2, 
                new int[2] { 0, 0,  }, 
                new bool[4] { true, true, false, false, }, 
                "NoAccess", "Operator", Block21Class.WriteAccessRestriction.ModuleModeNetworkMode);
            _LEDMonitor = new Block23Class(this, Block23Class.BlockType.Diagnosis, "LEDMonitor", 23, 2, 
                new int[2] { 0, 0,  }, 
                new bool[4] { true, true, false, false, }, 
                "NoAccess", "Operator", Block23Class.WriteAccessRestriction.ModuleModeNetworkMode);
            // The four HighPrio blocks numbered 30 to 33 all use "Operator" for both access
            // references and NoRestriction.
            _LocationStatus = new Block30Class(this, Block30Class.BlockType.HighPrio, "LocationStatus", 30, 256, 
                new int[2] { 0, 0,  }, 
                new bool[4] { true, false, false, false, }, 
                "Operator", "Operator", Block30Class.WriteAccessRestriction.NoRestriction);
            _ModuleStatus = new Block31Class(this, Block31Class.BlockType.HighPrio, "ModuleStatus", 31, 120, 
                new int[2] { 0, 0,  }, 
                new bool[4] { true, false, false, false, }, 
                "Operator", "Operator", Block31Class.WriteAccessRestriction.NoRestriction);
            _Crc = new Block32Class(this, Block32Class.BlockType.HighPrio, "Crc", 32, 32, 
                new int[2] { 0, 0,  }, 
                new bool[4] { true, false, false, false, }, 
                "Operator", "Operator", Block32Class.WriteAccessRestriction.NoRestriction);
            _SystemMem = new Block33Class(this, Block33Class.BlockType.HighPrio, "SystemMem", 33, 120, 
                new int[2] { 0, 0,  }, 
                new bool[4] { true, false, false, false, }, 
                "Operator", "Operator", Block33Class.WriteAccessRestriction.NoRestriction);
            // Identity is the only block with ConfigFrom1stGccInHeK. CloneOfRoutingBlock is the
            // only one with ConfigFrom2ndGccInHek and the only one with write reference
            // "Maintenance".
            _Identity = new Block99Class(this, Block99Class.BlockType.General, "Identity", 99, 46, 
                new int[2] { 0, 0,  }, 
                new bool[4] { true, true, false, false, }, 
                "Production", "Operator", Block99Class.WriteAccessRestriction.ConfigFrom1stGccInHeK);
            _CloneOfRoutingBlock = new Block100Class(this, Block100Class.BlockType.General, "CloneOfRoutingBlock", 100, 300, 
                new int[2] { 0, 0,  }, 
                new bool[4] { true, true, false, false, }, 
                "Maintenance", "Operator", Block100Class.WriteAccessRestriction.ConfigFrom2ndGccInHek);
            // CCLinkCfg shares write reference "AuthorizedClient" and NoRestriction with
            // ConfigPart1, the only other block using that reference.
            _CCLinkCfg = new Block102Class(this, Block102Class.BlockType.HighPrio, "CCLinkCfg", 102, 4, 
                new int[2] { 0, 0,  }, 
                new bool[4] { true, false, false, false, }, 
                "AuthorizedClient", "Operator", Block102Class.WriteAccessRestriction.NoRestriction);
            // This is the last block built; blocks are created in ascending block-number order,
            // from 4 to 103, matching the field order above.
            _CCLinkStatus = new Block103Class(this, Block103Class.BlockType.Diagnosis, "CCLinkStatus", 103, 6, 
                new int[2] { 0, 0,  }, 
                new bool[4] { true, false, false, false, }, 
                "NoAccess", "Operator", Block103Class.WriteAccessRestriction.ModuleModeNetworkMode);
        }
    }
}
#pragma warning restore 1591
