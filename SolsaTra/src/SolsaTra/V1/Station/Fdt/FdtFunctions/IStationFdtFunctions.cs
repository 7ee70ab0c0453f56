/*
 * Exposes the station's FDT function list, raises an event when it changes, and invokes a function
 * by its id.
 */
using System;
using System.Collections.Generic;

namespace SolsaTra.V1.Station.Fdt.FdtFunctions
{
    public interface IStationFdtFunctions
    {
        IList<FdtFunctionInfo> FdtFunctions { get; }

        event EventHandler FdtFunctionsChanged;
        void InvokeFdtFunction(int functionId);
    }
}
