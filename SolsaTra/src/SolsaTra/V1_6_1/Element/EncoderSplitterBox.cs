/*
 * Two choices: no encoder splitter box, or SplitId0.
 */
namespace SolsaTra.V1_6_1.Element
{
    public enum EncoderSplitterBox
    {
        NoSplitterBox,
        SplitId0
    }
}
