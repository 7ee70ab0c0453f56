/*
 * Mutable record of a FlexiLoop element found at a byte module address, with its safety, data
 * input and data output pins. Four flags mark whether vendor, class, format and quantity do not
 * matter, and IdentifyFlexiLoop returns a list of these records.
 */
using SolsaTra.V1.Element;
using SolsaTra.V1_6_1.Module.FlexiLoop;

namespace SolsaTra.PrivateInterfaces.Module
{
    public class IdentifiedFlexiLoopElement
    {
        public byte ModuleAddress { get; set; }

        public FlexiLoopPin SafetyPin { get; set; }
        public FlexiLoopPin DataInputPin { get; set; }
        public FlexiLoopPin DataOutputPin { get; set; }

        public bool VendorDoesNotMatter { get; set; }
        public bool ClassDoesNotMatter { get; set; }
        public bool FormatDoesNotMatter { get; set; }
        public bool QuantityDoesNotMatter { get; set; }

        public override string ToString()
        {
            return "Identified FlexiLoop element at module " + ModuleAddress;
        }
    }
}
