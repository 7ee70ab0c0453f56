/*
 * Recorded data types: Bool, plus unsigned and signed pairs at byte, word and double-word width.
 */
namespace SolsaTra.V1_6_3.DataRecorder
{
    public enum DataType
    {
        Bool,
        Byte,
        SByte,
        Word,
        SWord,
        DWord,
        SDWord
    }
}
