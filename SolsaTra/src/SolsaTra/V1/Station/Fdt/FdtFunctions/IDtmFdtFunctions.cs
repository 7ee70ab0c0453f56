/*
 * Lists the FDT functions that the DTM at an address offers and invokes one of them.
 */
namespace SolsaTra.V1.Station.Fdt.FdtFunctions
{
    public interface IDtmFdtFunctions
    {
        FdtFunctionInfoCollection GetFdtFunctions(DtmAddress dtmAddress);
        void InvokeFdtFunction(DtmAddress dtmAddress, FdtFunctionInfo fdtFunction);
    }
}
