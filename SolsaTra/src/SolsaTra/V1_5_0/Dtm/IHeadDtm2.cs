/*
 * Extends IHeadDtm with a method that hands it an IFdtOnlineOperations implementation.
 */
using SolsaTra.V1.Dtm;

namespace SolsaTra.V1_5_0.Dtm
{
    public interface IHeadDtm2 : IHeadDtm
    {
        void InitFdtOnlineOperations(IFdtOnlineOperations fdtOnlineOperations);
    }
}
