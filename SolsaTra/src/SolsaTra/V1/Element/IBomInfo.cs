/*
 * Part and ordering data for an element: description, names, manufacturer, item and part numbers
 * and a piece count, with change notification.
 */
using System.ComponentModel;

namespace SolsaTra.V1.Element
{
    public interface IBomInfo : INotifyPropertyChanged
    {
        string Description { get; set; }

        string ExtendedName { get; set; }

        string InternalItemNumber { get; set; }

        string Manufacturer { get; set; }

        string PartNumber { get; set; }

        int PieceCount { get; set; }
    }
}
