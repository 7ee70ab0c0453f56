using System;
using Norvatec.SyteVo.Misc.Utils;

namespace Norvatec.SyteVo.FSModule.Common.Routing
{
    /// <summary>
    /// Groups routing changes: while a batch is open (batches nest) the router collects them and brings
    /// the device routing up to date once, when the outermost batch ends.
    /// </summary>
    public sealed class RoutingBatch
    {
        private int _depth;

        public event EventHandler Ended;

        public bool IsActive
        {
            get { return _depth > 0; }
        }

        public void StartBatch()
        {
            _depth++;
        }

        public void EndBatch()
        {
            if (--_depth == 0)
            {
                EventHelper.Fire(Ended, this, EventArgs.Empty);
            }
        }
    }
}
