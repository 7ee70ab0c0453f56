/*
 * Inserts, removes and moves DTMs by address, and returns the child DTM at an address as a string.
 */
using SolsaTra.V1.Module.Factory;

namespace SolsaTra.V1.Station.Fdt.ModuleList
{
    public interface IDtmModuleList
    {
        string GetChildDtm(DtmAddress dtmAddress);
        void InsertDtm(InsertDtmInfo insertInfo);
        void RemoveDtm(DtmAddress dtmAddress);
        void MoveDtm(DtmAddress dtmAddress, DtmAddress newDtmAddress);
    }
}
