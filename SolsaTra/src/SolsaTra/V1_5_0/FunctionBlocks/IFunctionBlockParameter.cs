/*
 * Holds four settable ushort parameters and a parallel temporary set of four, plus a temporary
 * function block ID (ushort) and sub-ID (byte), which match the types of SFB_ID and ExSFB_ID in
 * IFunctionBlockInfo.
 */
namespace SolsaTra.V1_5_0.FunctionBlocks
{
    public interface IFunctionBlockParameter
    {
        ushort Parameter1 { get; set; }
        ushort Parameter2 { get; set; }
        ushort Parameter3 { get; set; }
        ushort Parameter4 { get; set; }
        ushort TempParameter1 { get; set; }
        ushort TempParameter2 { get; set; }
        ushort TempParameter3 { get; set; }
        ushort TempParameter4 { get; set; }
        ushort TempFunctionBlockID { get; set; }
        byte TempFunctionBlockSubID { get; set; }
    }
}
