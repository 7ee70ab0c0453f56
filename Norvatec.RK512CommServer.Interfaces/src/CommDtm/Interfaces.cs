using System;

namespace Norvatec.CommDtm.RK512CommServer.Interfaces
{
    /// <summary>A bus access failed (no answer, unknown block, block too short).</summary>
    public class RK512Exception : Exception
    {
        public RK512Exception(string message) : base(message)
        {
        }

        public RK512Exception(string message, Exception innerException) : base(message, innerException)
        {
        }
    }

    /// <summary>
    /// The transport seam of the comm server: the line to the RK512 controller and the devices behind it.
    /// Offsets and lengths count 16-bit words; length 0 reads to the end of the block. Failures throw <see cref="RK512Exception"/>.
    /// </summary>
    public interface IRK512Transport : IDisposable
    {
        /// <summary>Opens the line at the given baud rate; false if the controller does not answer at that rate.</summary>
        bool Open(int baudRate);

        void Close();

        byte[] ReadBlock(int busAddress, int subAddress, int blockId, int offset, int length);

        void WriteBlock(int busAddress, int subAddress, int blockId, int offset, byte[] data);
    }
}
