namespace Norvatec.CommDtm.RK512CommServer.Interfaces.Descriptions
{
    /// <summary>
    /// Channel through which a block may be read or written. The handlers name the same positions
    /// differently: None = Undefined = Any, Control = Default = NoAccess.
    /// </summary>
    public enum DataAccessChannel
    {
        None = 0,
        Undefined = None,
        Any = None,
        Control = 1,
        Default = Control,
        NoAccess = Control,
        DAC_48_3 = 2,
    }

    /// <summary>An RK512 data block: id, length and offset in 16-bit words.</summary>
    public class BlockDescription
    {
        public BlockDescription(int blockId, int lengthWords, DataAccessChannel readChannel, DataAccessChannel writeChannel, int offset)
        {
            BlockId = blockId;
            LengthWords = lengthWords;
            ReadChannel = readChannel;
            WriteChannel = writeChannel;
            Offset = offset;
        }

        public int BlockId { get; }

        public int LengthWords { get; }

        public DataAccessChannel ReadChannel { get; }

        public DataAccessChannel WriteChannel { get; }

        /// <summary>First word read, counted from the start of the block.</summary>
        public int Offset { get; }

        public override string ToString() => $"Block {BlockId} [{Offset}+{LengthWords} words]";
    }
}
