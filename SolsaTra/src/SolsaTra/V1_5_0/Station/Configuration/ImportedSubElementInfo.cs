/*
 * Links a sub-element to the import data it came from. It adds two optional connect-id mappings
 * and a list of possible NessyFE candidates.
 */
using System.Collections.Generic;
using SolsaTra.V1.Element;
using SolsaTra.V1.Module.Head;
using SolsaTra.V1_6_1.Element;

namespace SolsaTra.V1_5_0.Station.Configuration
{
    public class ImportedSubElementInfo
    {
        public ISubElement SubElement { get; set; }
        public SubElementImportInfo ImportInfo { get; set; }
        /// <summary>
        /// Both mappings are nullable; null means no mapping has been set.
        /// </summary>
        public ConnectIdMapping? PIBitIDMapping { get; set; }
        public ConnectIdMapping? ConnectIDMapping { get; set; }
        public IList<INessyFE> PossibleNessyFEs { get; set; }

        public override string ToString()
        {
            return string.Format("Imported: {0}", SubElement);
        }
    }
}
