using System;

namespace Norvatec.SyteVo.FSModule.Common.Routing
{
    /// <summary>
    /// The update interval of a routing direction in ms: the device sends its data in packages of
    /// <see cref="Step"/> ms, at most <see cref="MaxUpdateInterval"/> ms; 0 sends with every cycle. A value
    /// in between is rounded up to the next step, a larger one taken as the maximum.
    /// </summary>
    public abstract class UpdateIntervalInfo
    {
        public const int Step = 10;
        public const int MaxUpdateInterval = 50;

        /// <summary>The interval the device's configuration holds.</summary>
        public int UpdateInterval
        {
            get { return ReadUpdateInterval(); }
            set { OnUpdateIntervalChanged(Math.Min(MaxUpdateInterval, (value + Step - 1) / Step * Step)); }
        }

        protected abstract int ReadUpdateInterval();

        /// <summary>Writes the interval to the device's configuration and the head.</summary>
        protected abstract void OnUpdateIntervalChanged(int updateInterval);
    }
}
