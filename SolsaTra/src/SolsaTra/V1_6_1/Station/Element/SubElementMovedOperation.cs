/*
 * Records a sub-element moving from one connection endpoint to another. The three values are set
 * once in the constructor and exposed through properties with private setters, and ToString gives
 * a one-line summary of the move.
 */
using SolsaTra.V1.Element;
using SolsaTra.V1.Module.ConnectableModule;

namespace SolsaTra.V1_6_1.Station.Element
{
    public class SubElementMovedOperation
    {
        public SubElementMovedOperation(ConnectionEndpoint oldEndpoint, ConnectionEndpoint newEndpoint, ISubElement subElement)
        {
            OldEndpoint = oldEndpoint;
            NewEndpoint = newEndpoint;
            SubElement = subElement;
        }

        public ConnectionEndpoint OldEndpoint { get; private set; }
        public ConnectionEndpoint NewEndpoint { get; private set; }
        public ISubElement SubElement { get; private set; }

        public override string ToString()
        {
            // Shows the sub-element title, then the old and new endpoint titles, e.g. "S => E1 =>
            // E2" with a colon after S. A null SubElement or UIInfo throws.
            return string.Format("{0}: {1} => {2}", SubElement.UIInfo.Title, OldEndpoint.Title, NewEndpoint.Title);
        }
    }
}
