/*
 * Declares getting the process image bits that belong to a given SDL element.
 */
using System.Collections.Generic;
using SolsaTra.V1.Element;
using SolsaTra.V1.PI;

namespace SolsaTra.PrivateInterfaces.Module.PI
{
    public interface ICpuSdlElementBits
    {
        IEnumerable<IProcessImageBit> GetSdlElementBits(IElement sdlElement);
    }
}
