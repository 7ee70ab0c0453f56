/*
 * Describes the CPU's register blocks to the register interface base class. Each Block gets an id,
 * a byte size and a delegate that adds its registers, and each register declares named integer
 * fields as (name, bits, word, bit). Values come either from the device through Read, which copies
 * the device data into the current data, or from a dictionary of bytes given to the constructor.
 * The typed properties (type code, module list, versions, serial number, CRC) decode those named
 * fields. Read and Write pass the base class's result code to ProxyCalls.Check, which throws on
 * failure.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Norvatec.SyteVo.FSRegisterInterface.RegisterInterface;
using SolsaTra.V1.Module.Atab;
using SolsaTra.V1.Module.Versions;
using SolsaTra.V1.RK512;
using TypeCode = SolsaTra.V1.Module.ModuleType.TypeCode;

namespace Norvatec.SyteVo.FSStation.Station.Online
{
    /// <summary>
    /// The CPU's register blocks (sub-address 0): 6 type key, 10 serial number, 12 hardware release,
    /// 22 software release, 32 CRCs, 33 system module list (the type keys by module address).
    /// </summary>
    internal sealed class CpuRegisterInterface : RegisterInterfaceClass
    {
        /// <summary>
        /// Number of type key slots in block 33; 15 keys of 8 bytes each make up its 120 bytes.
        /// </summary>
        public const int ModuleListLength = 15;

        public readonly Block TypeKey, SerialNumber, HwRelease, SwRelease, Crc, SystemMem;

        public CpuRegisterInterface()
        {
            StandardTimeout = ProxyCalls.Timeout;
            Channel = DeviceChannel.ChannelNone;
            // Block 6 holds a single 8-byte type key as register index 0.
            TypeKey = new Block(this, "TypeKey", 6, 8, b => new TypeKeyRegister(b, 0));
            // Year is bits 0–7 and Week bits 8–15 of word 0, and Number is the whole 16 bits of
            // word 1, which fits the 4-byte block.
            SerialNumber = new Block(this, "SerialNumber", 10, 4, b => new Fields(b, "SerNo", ("Year", 8, 0, 0), ("Week", 8, 0, 8), ("Number", 16, 1, 0)));
            HwRelease = new Block(this, "HwRelease", 12, 4, b => new Fields(b, "HwVer", ("Min", 8, 0, 0), ("Maj", 8, 0, 8)));
            SwRelease = new Block(this, "SwRelease", 22, 4, b => new Fields(b, "Info", ("Version", 8, 0, 0), ("Component", 8, 0, 8), ("Build", 8, 1, 0), ("Revision", 8, 1, 8)));
            // Each CRC is 32 bits wide, so the three fields start two words apart, at words 0, 2
            // and 4.
            Crc = new Block(this, "Crc", 32, 32, b => new Fields(b, "CrcReg", ("Overall_CRC", 32, 0, 0), ("System_CRC", 32, 2, 0), ("EFI_ACR_CRC", 32, 4, 0)));
            SystemMem = new Block(this, "SystemMem", 33, 8 * ModuleListLength, b =>
            {
                for (int i = 0; i < ModuleListLength; i++)
                {
                    // The instance is not stored here. ModuleList later reads it back from the
                    // block's Registers by index, so constructing it is what attaches slot i to
                    // the block.
                    new TypeKeyRegister(b, i);
                }
            });
        }

        /// <summary>Takes scanned or read bytes over as the blocks' current values (block id → bytes).</summary>
        public CpuRegisterInterface(IDictionary<int, byte[]> blocks) : this()
        {
            // Only blocks whose ids appear in the dictionary get new bytes. Other blocks keep
            // their values, and ids with no matching block are ignored.
            foreach (BlockClass block in Blocks.Where(b => blocks.ContainsKey(b.BlockNr)))
            {
                block.CurrentBinaryData = blocks[block.BlockNr];
            }
        }

        /// <summary>The blocks read so far: block id → bytes.</summary>
        public IDictionary<int, byte[]> BlockContents
        {
            // Built from DeviceBinaryData, which Read fills. Bytes given to the dictionary
            // constructor go into CurrentBinaryData instead.
            get { return Blocks.Where(b => b.DeviceBinaryData != null).ToDictionary(b => b.BlockNr, b => b.DeviceBinaryData); }
        }

        public TypeCode TypeCode
        {
            get { return ((TypeKeyRegister)TypeKey.Registers[0]).TypeCode; }
        }

        /// <summary>The system module list: type codes by module address (0 = CPU).</summary>
        public TypeCode[] ModuleList
        {
            // One type code per slot in slot order, so index 0 is the CPU.
            get { return SystemMem.Registers.Cast<TypeKeyRegister>().Select(r => r.TypeCode).ToArray(); }
            set
            {
                // Slots without a value, or with a null entry, become Undefined, and entries
                // beyond slot 14 are dropped. For example, a 3-entry array fills slots 0–2 and
                // sets slots 3–14 to Undefined.
                for (int i = 0; i < ModuleListLength; i++)
                {
                    ((TypeKeyRegister)SystemMem.Registers[i]).TypeCode = i < value.Length && value[i] != null ? value[i] : TypeCode.Undefined;
                }
            }
        }

        public FirmwareVersion FirmwareVersion
        {
            get { return ToFirmwareVersion(SwRelease); }
        }

        public HardwareVersion HardwareVersion
        {
            // Min is the low byte and Maj the high byte of word 0 in block 12.
            get { return new HardwareVersion(HwRelease["Maj"], HwRelease["Min"]); }
        }

        public SerialNumber SerialNumberValue
        {
            get { return new SerialNumber(SerialNumber["Year"], SerialNumber["Week"], SerialNumber["Number"]); }
        }

        public long OverallCrc
        {
            get { return Crc["Overall_CRC"]; }
            set { Crc.Set("Overall_CRC", value); }
        }

        /// <summary>A module's software release block (block 11, same layout as the CPU's block 22).</summary>
        public static FirmwareVersion ModuleFirmwareVersion(byte[] data)
        {
            // A fresh instance serves only as a decoder: the bytes are placed into its SwRelease
            // block and no device access happens.
            var ri = new CpuRegisterInterface();
            ri.SwRelease.CurrentBinaryData = data;
            return ToFirmwareVersion(ri.SwRelease);
        }

        private static FirmwareVersion ToFirmwareVersion(Block block)
        {
            // The FirmwareVersion gets Component, Version, Revision, Build in that order. The
            // block stores Version in the low byte and Component in the high byte of word 0, with
            // Build and Revision in word 1.
            return new FirmwareVersion((byte)block["Component"], (byte)block["Version"], (byte)block["Revision"], (byte)block["Build"]);
        }

        /// <summary>Reads the blocks from the CPU and takes them over as current values.</summary>
        public void Read(params Block[] blocks)
        {
            // Blocks are handled in the given order. The first failing read throws, leaving
            // earlier blocks already taken over and later ones unread.
            foreach (Block block in blocks)
            {
                ProxyCalls.Check(block.Read(StandardTimeout), "Reading CPU block " + block.BlockNr);
                block.DeviceToCurrent();
            }
        }

        public void Write(Block block)
        {
            // Any nonzero result of the base class write throws OnlineOperationException with the
            // block id in the message.
            ProxyCalls.Check(block.Write(StandardTimeout), "Writing CPU block " + block.BlockNr);
        }

        internal sealed class Block : BlockClass
        {
            private readonly Action<Block> _createRegisters;

            /// <summary>
            /// Every block is high priority with no write restriction; the remaining base arguments
            /// are fixed empty arrays and strings.
            /// </summary>
            public Block(RegisterInterfaceClass ri, string name, int blockNr, int size, Action<Block> createRegisters)
                : base(ri, BlockType.HighPrio, name, blockNr, size, new int[2], new bool[4], string.Empty, string.Empty, WriteAccessRestriction.NoRestriction)
            {
                _createRegisters = createRegisters;
            }

            public long this[string name]
            {
                // Searches the fields of all the block's registers by name; First throws if no
                // field has that name. In block 33, where all 15 registers share the same field
                // names, the first register's field is the one returned.
                get { return Param(name).Value; }
            }

            public void Set(string name, long value)
            {
                Param(name).Value = value;
            }

            private IntParamClass Param(string name)
            {
                return Registers.SelectMany(r => r.Params).OfType<IntParamClass>().First(p => p.Name == name);
            }

            protected override void CreateRegisters()
            {
                // Runs the delegate passed at construction, so each block declares its own
                // registers.
                _createRegisters(this);
            }
        }

        private class Fields : RegisterClass
        {
            /// <summary>
            /// Creates a 64-bit register at index 0, which is how every block except 33 uses it.
            /// </summary>
            public Fields(BlockClass block, string name, params (string name, int bits, int word, int bit)[] fields)
                : this(block, name, 64, 0, fields)
            {
            }

            protected Fields(BlockClass block, string name, int bitSize, int index, params (string name, int bits, int word, int bit)[] fields)
                : base(block, name, bitSize, index)
            {
                foreach (var field in fields)
                {
                    // The limit (1L << bits) - 1 is the largest unsigned value of that width, for
                    // example 255 for 8 bits or 4294967295 for 32 bits.
                    new IntParamClass(this, field.name, field.bits, field.word, field.bit, 0, 0, (1L << field.bits) - 1, "none", "1", "0");
                }
            }

            protected long Get(int field)
            {
                // Field indexes follow the order in which the fields were declared in the
                // constructor.
                return ((IntParamClass)Params[field]).Value;
            }

            protected void Set(int field, long value)
            {
                ((IntParamClass)Params[field]).Value = value;
            }
        }

        /// <summary>An 8-byte type key, fields as in the modules' type key blocks.</summary>
        private sealed class TypeKeyRegister : Fields
        {
            /// <summary>
            /// The ten fields fill words 0–3 of the 8-byte key; for example, word 0 holds
            /// DeviceName in bits 0–3, SafetyCategory in bits 4–7 and ModuleType in bits 8–15.
            /// </summary>
            public TypeKeyRegister(BlockClass block, int index)
                : base(block, "TypeKey", 64, index, ("DeviceName", 4, 0, 0), ("SafetyCategory", 4, 0, 4), ("ModuleType", 8, 0, 8),
                    ("NumberInputs", 8, 1, 0), ("NumberOutputs", 4, 1, 8), ("Version", 4, 1, 12), ("connectivity", 8, 2, 0),
                    ("DeviceKind", 4, 2, 8), ("NumberSample", 8, 3, 0), ("ModuleID", 8, 3, 8))
            {
            }

            public TypeCode TypeCode
            {
                get
                {
                    // Get(0) to Get(9) follow the declared field order; the "DeviceName" field
                    // maps to DesignationOfUnit and "connectivity" to Connectivity.
                    return new TypeCode
                    {
                        DesignationOfUnit = (DesignationOfUnitValue)Get(0), SafetyCategory = (SafetyCategoryValue)Get(1),
                        ModuleType = (ModuleTypeValue)Get(2), NumberInputs = (NumberInputsValue)Get(3), NumberOutputs = (NumberOutputsValue)Get(4),
                        Version = (VersionValue)Get(5), Connectivity = (ConnectivityValue)Get(6), DeviceKind = (DeviceKindValue)Get(7),
                        NumberSample = (byte)Get(8), ModuleId = (byte)Get(9)
                    };
                }
                set
                {
                    // The array must follow the declared field order, because Set writes by index;
                    // reordering it would write values into the wrong bits.
                    long[] fields = { (long)value.DesignationOfUnit, (long)value.SafetyCategory, (long)value.ModuleType, (long)value.NumberInputs,
                        (long)value.NumberOutputs, (long)value.Version, (long)value.Connectivity, (long)value.DeviceKind, value.NumberSample, value.ModuleId };
                    for (int i = 0; i < fields.Length; i++)
                    {
                        Set(i, fields[i]);
                    }
                }
            }
        }
    }
}
