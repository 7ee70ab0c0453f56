/*
 * Cancelable event data for disconnecting an element from a connectable module. A handler can set
 * Cancel to ask that the disconnection not happen.
 */
using System.ComponentModel;
using SolsaTra.V1.Element;
using SolsaTra.V1.Module.ConnectableModule;

namespace SolsaTra.V1_5_0.Station.Element
{
    public class UserDisconnectsAnElementEventArgs : CancelEventArgs
    {
        public UserDisconnectsAnElementEventArgs(IConnectableModule module, IElement element)
        {
            Module = module;
            Element = element;
        }

        public IConnectableModule Module { get; private set; }
        public IElement Element { get; private set; }

        public override string ToString()
        {
            // Reads Element.UIInfo.Title, so this call needs a non-null Element.
            return string.Format("{0} => {1}", Element.UIInfo.Title, Module);
        }
    }
}
