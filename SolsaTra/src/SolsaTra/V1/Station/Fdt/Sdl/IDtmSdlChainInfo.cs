/*
 * Reports whether a DTM supports chaining and whether a named FDT can join the chain of a host
 * address.
 */
namespace SolsaTra.V1.Station.Fdt.Sdl
{
    public interface IDtmSdlChainInfo
    {
        bool CanAddToChain(DtmAddress hostAddress, string fdtName);
        
        bool SupportsChaining(DtmAddress dtmAddress);
    }
}
