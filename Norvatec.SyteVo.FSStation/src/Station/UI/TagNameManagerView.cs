using System.Windows.Forms;
using Microsoft.Practices.CompositeUI;
using Norvatec.SyteVo.FSTagNameManager.Presenter;
using Norvatec.SyteVo.FSTagNameManager.UI;

namespace Norvatec.SyteVo.FSStation.Station.UI
{
    /// <summary>The host of the tag name manager's view (005): its presenter works on the station's work item.</summary>
    internal static class TagNameManagerView
    {
        internal static Control CreateTagNameManagerView(WorkItem stationWorkItem)
        {
            var view = new TagNameManagerUI { Dock = DockStyle.Fill };
            TagNameManagerPresenter presenter = TagNameManagerPresenter.AttachTo(view, stationWorkItem);
            view.Disposed += delegate { presenter.Dispose(); };
            return view;
        }
    }
}
