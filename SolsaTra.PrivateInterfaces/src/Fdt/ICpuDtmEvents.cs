/*
 * Declares an event that passes the DTM address of a child whose parameter changed.
 */
using System;
using SolsaTra.V1.Station.Fdt;

namespace SolsaTra.PrivateInterfaces.Fdt
{
    public interface ICpuDtmEvents
    {
        event Action<DtmAddress> ChildParameterChanged;
    }
}
