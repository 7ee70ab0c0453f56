namespace Norvatec.SyteVo.FSRouting.Interfaces.Common
{
    /// <summary>A field block of a gateway: its bytes StartOffset..EndOffset (inclusive) of the gateway's byte area.</summary>
    public struct FBLocation
    {
        public FBLocation(int number, int startOffset, int size)
        {
            Number = number;
            StartOffset = startOffset;
            Size = size;
        }

        public int Number { get; }
        public int StartOffset { get; }
        public int Size { get; }

        public int EndOffset
        {
            get { return StartOffset + Size - 1; }
        }

        public bool Contains(FBByteLocation fbByte)
        {
            return fbByte.Offset >= StartOffset && fbByte.Offset <= EndOffset;
        }
    }
}
