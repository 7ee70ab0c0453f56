using Norvatec.SyteVo.FSModule.Gateway.Common.Online;
using Norvatec.SyteVo.FSModule.Gccl.RI;
using Microsoft.Practices.CompositeUI;
using SolsaTra.V1.Station.Online;
using Norvatec.SyteVo.FSModule.Gateway.Common.RI;

namespace Norvatec.SyteVo.FSModule.Gccl.Online
{
    /// <summary>
    /// CC-Link gateway on-line monitor extension.
    /// </summary>
    internal sealed class GcclOnlineMonitor : GWOnlineMonitor{
        #region Service dependencies

        /// <summary>
        /// Internal field for <see cref="GcclRI"/> property.
        /// </summary>
        private IGcclModuleRIRevision1 _gcclRI;

        /// <summary>
        /// Gets or sets the module RI.
        /// </summary>
        [ServiceDependency]
        public IGcclModuleRIRevision1 GcclRI
        {
            get
            {
                return _gcclRI;
            }
            set
            {
                _gcclRI = value;
            }
        }
        #endregion

        #region Constructors
        #endregion

        #region Delegates & Events
        #endregion

        #region Internal methods & Properties

        /// <summary>
        /// Occurs when the timer used to refresh online informations ticks.
        /// </summary>
        /// <param name="e">The <see cref="SolsaTra.V1.Station.Online.OnlineMonitorTickEventArgs"/> instance containing the event data.</param>
        protected override void OnOnlineMonitorTick(OnlineMonitorTickEventArgs e)
        {
            base.OnOnlineMonitorTick(e);

            GcclRI.ReadOnlineDeviceStatusBlock();
        }
        #endregion
    }
}
