/*
 * Returns a list of OpcObject items through a single method.
 */
using System.Collections.Generic;

namespace SolsaTra.V1_5_0.Module.Opc
{
    public interface IOpcObjectProvider
    {
        IList<OpcObject> GetObjects();
    }
}
