/*
 * Offers each module-list change as a Can check paired with the action, so insert, remove and move
 * can be tested first. AdjustInsertInfo returns an insert request that may differ from the one
 * passed in.
 */
namespace SolsaTra.V1.Station.Fdt.ModuleList
{
    public interface IStationModuleList
    {
        InsertDtmInfo AdjustInsertInfo(InsertDtmInfo insertInfo);
        bool CanInsertDtm(InsertDtmInfo insertInfo);
        void InsertDtm(InsertDtmInfo insertInfo);

        bool CanRemoveDtm(DtmAddress dtmAddress);
        void RemoveDtm(DtmAddress dtmAddress);

        bool CanMoveDtm(DtmAddress dtmAddress, DtmAddress newDtmAddress);
        void MoveDtm(DtmAddress dtmAddress, DtmAddress newDtmAddress);
    }
}
