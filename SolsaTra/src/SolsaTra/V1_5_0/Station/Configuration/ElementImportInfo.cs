/*
 * Collects import data for one element: the created element, an optional connect id and piece
 * count, a tag name, a type id and its sub-elements.
 */
using System.Collections.Generic;
using SolsaTra.V1.Element;

namespace SolsaTra.V1_5_0.Station.Configuration
{
    public class ElementImportInfo
    {
        /// <summary>
        /// The list is created here and has a private setter, so callers fill it instead of
        /// replacing it, and it is never null.
        /// </summary>
        public ElementImportInfo()
        {
            SubElements = new List<SubElementImportInfo>();
        }

        public IElement CreatedElement { get; set; }
        public short? ConnectId { get; set; }
        public int? PieceCount { get; set; }
        public List<SubElementImportInfo> SubElements { get; private set; }

        /// <summary>
        /// Name of element in FieldWorks project (Used in FSGraph)
        /// </summary>
        public string TagName { get; set; }

        public int TypeId { get; set; }

        public override string ToString()
        {
            // A missing ConnectId formats as an empty string, giving "Connect ID: ".
            return string.Format("Connect ID: {0}", ConnectId);
        }
    }
}
