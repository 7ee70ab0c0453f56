using System;
using System.Globalization;

namespace Norvatec.RK512Utilities
{
    /// <summary>
    /// Coding of RK512 data in the FDT XML of the RK512 communication.
    /// </summary>
    public static class RK512XmlCoder
    {
        /// <summary>
        /// Decodes the blockData attribute of an RK512BlockData element: the block's bytes in the order read
        /// from the device, each as two hexadecimal digits, no separators.
        /// </summary>
        public static byte[] BlockData2Array(string blockData)
        {
            if (string.IsNullOrEmpty(blockData))
            {
                return new byte[0];
            }
            if (blockData.Length % 2 != 0)
            {
                throw new FormatException("Block data has an odd number of hexadecimal digits.");
            }
            var bytes = new byte[blockData.Length / 2];
            for (var i = 0; i < bytes.Length; i++)
            {
                bytes[i] = byte.Parse(blockData.Substring(2 * i, 2), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture);
            }
            return bytes;
        }

        /// <summary>Encodes bytes as blockData: uppercase hexadecimal, two digits per byte, no separators.</summary>
        public static string Array2BlockData(byte[] data)
        {
            return BitConverter.ToString(data ?? new byte[0]).Replace("-", string.Empty);
        }
    }
}
