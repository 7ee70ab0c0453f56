// Stand-in for the device side of the RK512 comm server: the serial line, the RK512 controller and the devices
// on its bus. It holds register blocks per bus address, loaded from RK512Bus.xml beside this assembly, answers
// reads from its memory and stores writes (in memory, for the life of the instance). RK512BusFlexiLink.xml holds
// the line to a FlexiLink network instead.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using Norvatec.CommDtm.RK512CommServer.Interfaces;

namespace RK512DeviceSimulator
{
    public sealed class SimulatedRK512Controller : IRK512Transport
    {
        public const string DataFileName = "RK512Bus.xml";
        public const string FlexiLinkDataFileName = "RK512BusFlexiLink.xml";

        private readonly object _sync = new object();
        private readonly Dictionary<(int bus, int sub, int block), ushort[]> _blocks = new Dictionary<(int, int, int), ushort[]>();
        private readonly HashSet<int> _devices = new HashSet<int>();
        private readonly int _baudRate;
        private bool _open;

        public SimulatedRK512Controller(bool flexiLinkNetwork = false)
            : this(Path.Combine(Path.GetDirectoryName(typeof(SimulatedRK512Controller).Assembly.Location), flexiLinkNetwork ? FlexiLinkDataFileName : DataFileName))
        {
        }

        /// <summary>
        /// Loads <c>&lt;RK512Bus baudRate&gt;&lt;Device busAddress&gt;&lt;Block id [sub] [length] [data]/&gt;</c>:
        /// data is hexadecimal, 16-bit words high byte first, zero-filled up to length words.
        /// </summary>
        public SimulatedRK512Controller(string dataFile)
        {
            var doc = new XmlDocument();
            doc.Load(dataFile);
            _baudRate = int.Parse(doc.DocumentElement.GetAttribute("baudRate"));
            foreach (XmlElement device in doc.DocumentElement.SelectNodes("Device"))
            {
                int bus = int.Parse(device.GetAttribute("busAddress"));
                _devices.Add(bus);
                foreach (XmlElement block in device.SelectNodes("Block"))
                {
                    var hex = new string(block.GetAttribute("data").Where(Uri.IsHexDigit).ToArray());
                    var words = Enumerable.Range(0, hex.Length / 4).Select(i => Convert.ToUInt16(hex.Substring(i * 4, 4), 16)).ToList();
                    int length = block.HasAttribute("length") ? int.Parse(block.GetAttribute("length")) : words.Count;
                    words.AddRange(new ushort[Math.Max(0, length - words.Count)]);
                    int sub = block.HasAttribute("sub") ? int.Parse(block.GetAttribute("sub")) : 0;
                    _blocks[(bus, sub, int.Parse(block.GetAttribute("id")))] = words.ToArray();
                }
            }
        }

        public bool Open(int baudRate)
        {
            lock (_sync)
                return _open = baudRate == _baudRate;
        }

        public void Close()
        {
            lock (_sync)
                _open = false;
        }

        public byte[] ReadBlock(int busAddress, int subAddress, int blockId, int offset, int length)
        {
            lock (_sync)
            {
                var block = GetBlock(busAddress, subAddress, blockId, offset, length);
                if (length == 0)
                    length = block.Length - offset;
                return block.Skip(offset).Take(length).SelectMany(w => new[] { (byte)(w >> 8), (byte)w }).ToArray();
            }
        }

        public void WriteBlock(int busAddress, int subAddress, int blockId, int offset, byte[] data)
        {
            lock (_sync)
            {
                var block = GetBlock(busAddress, subAddress, blockId, offset, (data.Length + 1) / 2);
                for (int i = 0; i < data.Length; i++)
                {
                    int w = offset + i / 2;
                    block[w] = i % 2 == 0 ? (ushort)((data[i] << 8) | (block[w] & 0xFF)) : (ushort)((block[w] & 0xFF00) | data[i]);
                }
            }
        }

        public void Dispose() => Close();

        private ushort[] GetBlock(int busAddress, int subAddress, int blockId, int offset, int length)
        {
            if (!_open)
                throw new RK512Exception("The RK512 line is not open.");
            if (!_devices.Contains(busAddress))
                throw new RK512Exception($"No answer from bus address {busAddress}.");
            if (!_blocks.TryGetValue((busAddress, subAddress, blockId), out var block))
                throw new RK512Exception($"Bus address {busAddress}: block {blockId} (sub-address {subAddress}) does not exist.");
            if (offset < 0 || length < 0 || offset + length > block.Length)
                throw new RK512Exception($"Bus address {busAddress}: block {blockId} has {block.Length} words, {offset}+{length} requested.");
            return block;
        }
    }
}
