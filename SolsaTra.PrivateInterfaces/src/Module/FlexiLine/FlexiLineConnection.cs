/*
 * Mutable record of where a FlexiLine element attaches: a byte module address, a pin number and
 * the element itself. IFlexiLineConnectableModule takes it as connection info, and ToString
 * reports only the module address.
 */
using SolsaTra.V1.Element;
using SolsaTra.V1.Module.ConnectableModule;

namespace SolsaTra.PrivateInterfaces.Module.FlexiLine
{
    public sealed class FlexiLineConnection
    {
        #region Properties

        public byte ModuleAddress { get; set; }
        public int Pin { get; set; }
        public IElement Element { get; set; }

        public override string ToString()
        {
            return string.Format("FlexiLine element connected at module {0}", ModuleAddress);
        }

        #endregion Properties
    }
}
