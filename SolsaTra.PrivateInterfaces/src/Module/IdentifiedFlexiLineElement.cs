/*
 * Mutable record of a FlexiLine element found at a byte module address and pin, as returned by
 * IdentifyFlexiLine. ToString shows only the address.
 */
using SolsaTra.V1.Element;

namespace SolsaTra.PrivateInterfaces.Module
{
    public class IdentifiedFlexiLineElement
    {
        #region Properties

        public byte ModuleAddress { get; set; }
        public IElement Element { get; set; }
        public int Pin { get; set; }

        public override string ToString()
        {
            return "Identified FlexiLine element at module " + ModuleAddress;
        }

        #endregion Properties
    }
}
