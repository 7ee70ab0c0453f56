using System.Windows.Forms;
using Microsoft.Practices.CompositeUI;

namespace Norvatec.SyteVo.FSStation.Station.UI
{
    /// <summary>The host of the tag name manager's view (005), which takes the station's work item.</summary>
    internal static class TagNameManagerView
    {
        internal static Control CreateTagNameManagerView(WorkItem stationWorkItem)
        {
            return new Panel { Dock = DockStyle.Fill };
        }
    }
}
