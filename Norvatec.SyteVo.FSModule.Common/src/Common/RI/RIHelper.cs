using System;
using Norvatec.SyteVo.FSRegisterInterface.RegisterInterface;

namespace Norvatec.SyteVo.FSModule.Common.RI
{
    /// <summary>
    /// Helpers for module register interfaces.
    /// </summary>
    public static class RIHelper
    {
        /// <summary>
        /// Computes the CRC of a configuration block and stores it in the given high/low byte parameters.
        /// </summary>
        /// <remarks>
        /// CRC-16/CCITT-FALSE (polynomial 0x1021, start value 0xFFFF, no reflection, no final XOR) over the
        /// block's current bytes that lie before the CRC's own word (see ParamClass for the byte layout).
        /// </remarks>
        public static void CalculateBlockCrc(BlockClass block, IntParamClass crcHigh, IntParamClass crcLow)
        {
            var data = block.CurrentBinaryData;
            var length = Math.Min(crcHigh.AddrWord, crcLow.AddrWord) * 2;
            var crc = Crc16(data, length);
            crcHigh.Value = crc >> 8;
            crcLow.Value = crc & 0xFF;
        }

        /// <summary>CRC-16/CCITT-FALSE of the first length bytes.</summary>
        public static int Crc16(byte[] data, int length)
        {
            var crc = 0xFFFF;
            for (var i = 0; i < length; i++)
            {
                crc ^= data[i] << 8;
                for (var bit = 0; bit < 8; bit++)
                {
                    crc = (crc & 0x8000) != 0 ? ((crc << 1) ^ 0x1021) & 0xFFFF : (crc << 1) & 0xFFFF;
                }
            }
            return crc;
        }

        /// <summary>
        /// Timeout in ms for transferring a block of the given size over the station bus:
        /// 1000 ms plus 10 ms per byte.
        /// </summary>
        public static int CalculateSBusTimeout(int byteSize)
        {
            return 1000 + 10 * byteSize;
        }
    }
}
