using System;
using System.Collections.Generic;

namespace Norvatec.SyteVo.FSRegisterInterface.RegisterInterface
{
    /// <summary>
    /// A data block of a device's register interface (RK512 block id = <see cref="BlockNr"/>).
    /// </summary>
    /// <remarks>
    /// The block keeps two images: the current values (its parameters, edited by the tool) and the
    /// device data (the bytes last read from or written to the device). <see cref="DeviceToCurrent"/>
    /// takes the device data over into the parameters. Registers are created on first access.
    /// Byte layout of the parameters: see <see cref="ParamClass"/>.
    /// </remarks>
    public abstract class BlockClass
    {
        public enum BlockType
        {
            HighPrio,
            Production,
            General,
            Identification,
            Diagnosis,
            HighestPrio,
            Parameter
        }

        public enum WriteAccessRestriction
        {
            NoRestriction,
            ConfigMode,
            ModuleModeNetworkMode,
            InterfaceChannel1andChannel2,
            ConfigFrom1stGccInHeK,
            ConfigFrom2ndGccInHek
        }

        private readonly List<RegisterClass> _registers = new List<RegisterClass>();
        private bool _registersCreated;
        private byte[] _currentData;

        protected BlockClass(RegisterInterfaceClass aRegisterInterface, BlockType aBlockType, string aName, int aBlockNr,
            int aBlockSize, int[] aBlockIdx, bool[] aAccessChan, string aWriteAccRef, string aReadAccRef,
            WriteAccessRestriction aAccessRestriction)
        {
            RegisterInterface = aRegisterInterface;
            Type = aBlockType;
            Name = aName;
            BlockNr = aBlockNr;
            ByteSize = aBlockSize;
            BlockIdx = aBlockIdx;
            AccessChannels = aAccessChan;
            WriteAccessReference = aWriteAccRef;
            ReadAccessReference = aReadAccRef;
            AccessRestriction = aAccessRestriction;
            _currentData = new byte[aBlockSize];
            aRegisterInterface.AddBlock(this);
        }

        public RegisterInterfaceClass RegisterInterface { get; }
        public BlockType Type { get; }
        public string Name { get; }
        public int BlockNr { get; }

        /// <summary>Block size in bytes.</summary>
        public int ByteSize { get; }

        public int[] BlockIdx { get; }

        /// <summary>Which of the (up to 4) interface channels may access the block.</summary>
        public bool[] AccessChannels { get; }

        public string WriteAccessReference { get; }
        public string ReadAccessReference { get; }
        public WriteAccessRestriction AccessRestriction { get; }

        /// <summary>Bytes last read from or written to the device; null before the first transfer.</summary>
        public byte[] DeviceBinaryData { get; set; }

        /// <summary>The current parameter values as block bytes (bits no parameter covers keep the last data taken over).</summary>
        public byte[] CurrentBinaryData
        {
            get
            {
                CreateRegistersIfNeeded();
                var data = (byte[])_currentData.Clone();
                foreach (var param in AllParams())
                {
                    param.Encode(data);
                }
                return data;
            }
            set
            {
                CreateRegistersIfNeeded();
                var data = new byte[ByteSize];
                Array.Copy(value, data, Math.Min(value.Length, ByteSize));
                _currentData = data;
                foreach (var param in AllParams())
                {
                    param.Decode(data);
                }
            }
        }

        public IList<RegisterClass> Registers
        {
            get
            {
                CreateRegistersIfNeeded();
                return _registers.AsReadOnly();
            }
        }

        protected abstract void CreateRegisters();

        protected void CreateRegistersIfNeeded()
        {
            if (!_registersCreated)
            {
                _registersCreated = true;
                CreateRegisters();
            }
        }

        internal void AddRegister(RegisterClass aRegister)
        {
            _registers.Add(aRegister);
        }

        /// <summary>Takes the device data over into the current values (nothing happens before a transfer).</summary>
        public void DeviceToCurrent()
        {
            if (DeviceBinaryData != null)
            {
                CurrentBinaryData = DeviceBinaryData;
            }
        }

        public void SetToDefault()
        {
            foreach (var register in Registers)
            {
                register.SetToDefault();
            }
        }

        /// <summary>Reads the block from the device into <see cref="DeviceBinaryData"/>.</summary>
        /// <returns>0 on success, else an error code (see <see cref="RegisterInterfaceClass"/>).</returns>
        public int Read(int aTimeout)
        {
            byte[] data;
            var error = RegisterInterface.ReadBlock(this, aTimeout, out data);
            if (error == 0)
            {
                DeviceBinaryData = data;
            }
            return error;
        }

        /// <summary>Writes the current values to the device; on success they are the device data too.</summary>
        /// <returns>0 on success, else an error code (see <see cref="RegisterInterfaceClass"/>).</returns>
        public int Write(int aTimeout)
        {
            var data = CurrentBinaryData;
            var error = RegisterInterface.WriteBlock(this, data, aTimeout);
            if (error == 0)
            {
                DeviceBinaryData = data;
            }
            return error;
        }

        private IEnumerable<ParamClass> AllParams()
        {
            foreach (var register in _registers)
            {
                foreach (var param in register.Params)
                {
                    yield return param;
                }
            }
        }
    }
}
