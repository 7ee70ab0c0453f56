/*
 * Moves the current bytes of register blocks into a module's stored configuration and back, either
 * as a DeviceConfiguration keyed by block number or as a stream. The stream form holds no block
 * numbers, only an Int32 length and the bytes for each block in enumeration order, so loading
 * needs the same blocks in the same order. Readers and writers leave the stream open, so blocks
 * and a version can share one stream when read back in the order written.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Norvatec.SyteVo.FSRegisterInterface.RegisterInterface;
using SolsaTra.V1.Module.Online;

namespace Norvatec.SyteVo.FSModule.Common.Module
{
    /// <summary>Stores register blocks and versions in a module's configuration.</summary>
    public static class ModuleConfigurationHelper
    {
        /// <summary>The current bytes of each block, by block number.</summary>
        public static DeviceConfiguration SaveDeviceConfiguration(IEnumerable<BlockClass> blocks)
        {
            return new DeviceConfiguration
            {
                Blocks = blocks.Select(b => new BlockConfiguration { BinaryData = b.CurrentBinaryData, BlockNumber = b.BlockNr }).ToList()
            };
        }

        /// <summary>Takes the stored bytes back into the blocks of the same numbers (a missing configuration leaves them).</summary>
        public static void LoadDeviceConfiguration(IEnumerable<BlockClass> blocks, DeviceConfiguration configuration)
        {
            if (configuration == null)
            {
                return;
            }
            foreach (BlockClass block in blocks)
            {
                // With duplicate block numbers the first stored entry wins; a block with no stored
                // entry keeps its bytes.
                BlockConfiguration stored = configuration.Blocks.FirstOrDefault(c => c.BlockNumber == block.BlockNr);
                if (stored != null)
                {
                    block.CurrentBinaryData = stored.BinaryData;
                }
            }
        }

        /// <summary>Writes the current bytes of the blocks, each with its length.</summary>
        public static void SaveBlocks(Stream stream, IEnumerable<BlockClass> blocks)
        {
            // leaveOpen is true, so disposing the writer does not close the caller's stream.
            using (var writer = new BinaryWriter(stream, Encoding.UTF8, true))
            {
                foreach (BlockClass block in blocks)
                {
                    byte[] data = block.CurrentBinaryData;
                    writer.Write(data.Length);
                    writer.Write(data);
                }
            }
        }

        public static void LoadBlocks(Stream stream, IEnumerable<BlockClass> blocks)
        {
            using (var reader = new BinaryReader(stream, Encoding.UTF8, true))
            {
                foreach (BlockClass block in blocks)
                {
                    // The length prefix is read first; if the stream ends early, ReadBytes returns
                    // fewer bytes than the prefix says.
                    block.CurrentBinaryData = reader.ReadBytes(reader.ReadInt32());
                }
            }
        }

        public static void SaveVersion(Stream stream, Version version)
        {
            using (var writer = new BinaryWriter(stream, Encoding.UTF8, true))
            {
                // Written as a length-prefixed UTF-8 string, e.g. version 1.2.3 becomes the text
                // 1.2.3.
                writer.Write(version.ToString());
            }
        }

        public static Version LoadVersion(Stream stream)
        {
            using (var reader = new BinaryReader(stream, Encoding.UTF8, true))
            {
                // Malformed text makes the Version constructor throw.
                return new Version(reader.ReadString());
            }
        }
    }
}
