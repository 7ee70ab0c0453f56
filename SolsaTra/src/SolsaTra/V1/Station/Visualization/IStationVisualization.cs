/*
 * Exposes a visualization control and reads or writes its bits as a BitArray. It also reserves and
 * frees a token, each call returning an int.
 */
using System.Collections;
using System.Windows.Forms;

namespace SolsaTra.V1.Station.Visualization
{
    public interface IStationVisualization
    {
        bool CanReadOrWrite { get; }
        Control Visualization { get; set; }

        BitArray ReadVisualization();
        void WriteVisualization(BitArray bits);

        int ReserveToken();
        int FreeToken();
    }
}
