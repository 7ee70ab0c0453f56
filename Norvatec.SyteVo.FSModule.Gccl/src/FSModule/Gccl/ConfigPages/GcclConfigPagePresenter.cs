/*
 * Presenter that owns the GcclSpecificConfig behind the gateway page. It creates the config on
 * initialization, binds it to the page, loads and saves it, and polls device status while online.
 * Saving writes the config and then edits both routing directions inside nested batches. It trims
 * routings past each field block's visible bytes when the station count changed, and reloads
 * default routings when the user asked for a reset.
 */
using SolsaTra.V1.Implementations.Station.Cab;
using Norvatec.SyteVo.FSModule.Common.Routing;
using Norvatec.SyteVo.FSModule.G485Module.ConfigPages;
using Norvatec.SyteVo.FSModule.Gccl.Properties;
using Norvatec.SyteVo.FSRouting.Interfaces.Common;

namespace Norvatec.SyteVo.FSModule.Gccl.ConfigPages
{
    internal sealed class GcclConfigPagePresenter : GWConfigPagePresenter
    {
        private GcclSpecificConfig _config;

        public new GcclConfigPage Control
        {
            [System.Diagnostics.DebuggerStepThrough]
            get
            {
                return (GcclConfigPage)base.Control;
            }

            [System.Diagnostics.DebuggerStepThrough]
            set
            {
                base.Control = (IGWConfigPage)value;
            }
        }

        protected override void InitializeCore()
        {
            base.InitializeCore();
            // The config must exist before OnControlInitialized binds it to the page.
            _config = WI.CreateNew<GcclSpecificConfig>();
        }

        protected override void OnControlInitialized()
        {
            Control.DataSource = _config;
        }

        protected override void LoadConfigCore()
        {
            _config.Load();
        }

        protected override void SaveConfigCore()
        {
            _config.Save();

            // Both routers' batches are opened before any change and closed in reverse order by
            // the finally blocks, even if a removal throws.
            CpuToNetworkContext.Batch.StartBatch();
            try
            {
                NetworkToCpuContext.Batch.StartBatch();
                try
                {
                    if (Control.NumberOfOccupiedStationsChanged)
                    {
                        // Trimming runs before the reset, so when both flags are set the default
                        // routings are loaded last.
                        RemoveExcessiveCpuToNetworkRoutings();
                        RemoveExcessiveNetworkToCpuRoutings();
                    }

                    if (Control.ResetToDefaultRoutings)
                    {
                        ResetToDefaultRoutings();
                        // Cleared so a later save without a new Yes answer keeps the routings.
                        Control.ResetToDefaultRoutings = false;
                    }
                }
                finally
                {
                    NetworkToCpuContext.Batch.EndBatch();
                }
            }
            finally
            {
                CpuToNetworkContext.Batch.EndBatch();
            }
        }

        private void ResetToDefaultRoutings()
        {
            CpuToNetworkContext.Router.LoadDefaultRoutings();
            NetworkToCpuContext.Router.LoadDefaultRoutings();
        }

        private void RemoveExcessiveCpuToNetworkRoutings()
        {
            RemoveExcessiveRoutings(CpuToNetworkContext.Router, CpuToNetworkContext.FieldBlockProvider);
        }

        private void RemoveExcessiveNetworkToCpuRoutings()
        {
            RemoveExcessiveRoutings(NetworkToCpuContext.Router, NetworkToCpuContext.FieldBlockProvider);
        }

        private static void RemoveExcessiveRoutings(IRouter router, FBProvider fbProvider)
        {
            foreach (FBLocation fbLocation in fbProvider.FieldBlocks)
            {
                var bytes = fbProvider.GetNumberOfVisibleBytes(fbLocation);

                // Offsets from StartOffset plus the visible-byte count up to EndOffset inclusive
                // lose their routing. For example, start 0x10, end 0x1F and 8 visible bytes
                // removes 0x18 through 0x1F.
                for (var offset = fbLocation.StartOffset + bytes; offset <= fbLocation.EndOffset; offset++)
                {
                    router.RemoveRouting((FBByteLocation)offset);
                }
            }
        }

        protected override void OnOnlineMonitorTick()
        {
            base.OnOnlineMonitorTick();
            // Device status is loaded before the page refresh, so the labels show this tick's
            // values.
            _config.LoadDeviceStatus();
            Control.UpdateOnlineDeviceStatus();
        }
    }
}
