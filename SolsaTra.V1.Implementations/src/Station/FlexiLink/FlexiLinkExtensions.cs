using SolsaTra.V1.Station.FlexiLink;

namespace SolsaTra.V1.Implementations.Station.FlexiLink
{
    /// <summary>Size of the FlexiLink process image of one station (two ports of equal size).</summary>
    public static class FlexiLinkPI
    {
        public const int PIByteCount = 4;
    }

    public static class FlexiLinkExtensions
    {
        /// <summary>
        /// The FlexiLink id of a network: a CRC-16 (CCITT) over the mode and the process image
        /// bytes of all stations, so every station computes the same id from the same image.
        /// </summary>
        public static int CalculateFlexiLinkId(FlexiLinkMode mode, byte[] piBytes)
        {
            int crc = 0xFFFF ^ (int)mode;
            foreach (byte b in piBytes)
            {
                crc ^= b << 8;
                for (int i = 0; i < 8; i++)
                {
                    crc = (crc & 0x8000) != 0 ? ((crc << 1) ^ 0x1021) & 0xFFFF : (crc << 1) & 0xFFFF;
                }
            }
            return crc;
        }
    }
}
