/*
 * Runs the periodic monitoring with a System.Threading.Timer: Start stores the UI context and
 * starts the timer, and Stop disposes it. Consumers register, under their name, the source types
 * they want. Each tick passes the union of all registered types to OnlineMonitorTick on the timer
 * thread, then posts OnlineMonitorUITick to the stored UI context. The interests dictionary is
 * locked because registration and ticks can run on different threads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using SolsaTra.V1.Module.Faceplate;
using SolsaTra.V1.PI;
using SolsaTra.V1.Station.Online;

namespace Norvatec.SyteVo.FSStation.Station.Online
{
    /// <summary>
    /// The online monitor of a station: while it runs, a timer ticks every <see cref="TickInterval"/> ms.
    /// Each tick is raised on the timer thread (the modules read their status there) and then posted to the
    /// UI thread (faceplates refresh their LEDs); a tick still running makes the next one skip.
    /// </summary>
    internal sealed class OnlineMonitor : IOnlineStation
    {
        public const int TickInterval = 250;

        /// <summary>
        /// Requested source types per consumer name; several consumers may ask for the same type.
        /// </summary>
        private readonly Dictionary<string, HashSet<SourceType>> _interests = new Dictionary<string, HashSet<SourceType>>();
        private Timer _timer;
        private SynchronizationContext _uiContext;
        /// <summary>
        /// Never reset, so after Stop and Start the count continues from where it was.
        /// </summary>
        private int _tickCount;
        /// <summary>
        /// 1 while a tick runs; Interlocked.Exchange makes an overlapping timer callback return at
        /// once without counting.
        /// </summary>
        private int _ticking;

        public event EventHandler<OnlineMonitorStateChangedEventArgs> OnlineMonitorStateChanged;
        public event EventHandler<OnlineMonitorTickEventArgs> OnlineMonitorTick;
        public event EventHandler<OnlineMonitorUITickEventArgs> OnlineMonitorUITick;

        public bool IsRunning
        {
            get { return _timer != null; }
        }

        public void Start(SynchronizationContext uiContext)
        {
            // Calling Start while running does nothing, and the first UI context is kept.
            if (_timer == null)
            {
                _uiContext = uiContext;
                // The first tick comes after 250 ms, then one every 250 ms.
                _timer = new Timer(Tick, null, TickInterval, TickInterval);
                Raise(OnlineMonitorStateChanged, new OnlineMonitorStateChangedEventArgs(true));
            }
        }

        public void Stop()
        {
            // The exchange means that of two concurrent Stop calls only one disposes the timer and
            // reports the state change.
            Timer timer = Interlocked.Exchange(ref _timer, null);
            if (timer != null)
            {
                timer.Dispose();
                Raise(OnlineMonitorStateChanged, new OnlineMonitorStateChangedEventArgs(false));
            }
        }

        public void AddInterestInBits(IEnumerable<SourceType> sourceTypes, string consumerName)
        {
            lock (_interests)
            {
                HashSet<SourceType> interest;
                if (!_interests.TryGetValue(consumerName, out interest))
                {
                    _interests[consumerName] = interest = new HashSet<SourceType>();
                }
                interest.UnionWith(sourceTypes);
            }
        }

        public void RemoveInterestInBits(string consumerName)
        {
            lock (_interests)
            {
                // Drops the consumer entirely; an unknown name is ignored.
                _interests.Remove(consumerName);
            }
        }

        public void RemoveInterestInBits(IEnumerable<SourceType> sourceTypes, string consumerName)
        {
            lock (_interests)
            {
                HashSet<SourceType> interest;
                if (_interests.TryGetValue(consumerName, out interest))
                {
                    // The consumer's entry stays even when its set becomes empty.
                    interest.ExceptWith(sourceTypes);
                }
            }
        }

        private void Tick(object state)
        {
            if (Interlocked.Exchange(ref _ticking, 1) == 1)
            {
                return;
            }
            try
            {
                int tickCount = ++_tickCount;
                SourceType[] sourceTypes;
                lock (_interests)
                {
                    // Each requested type appears once; consumers {X, Y} and {Y} give X and Y.
                    sourceTypes = _interests.Values.SelectMany(s => s).Distinct().ToArray();
                }
                // Elapsed time is derived from the count, so tick 4 reports 1000 ms; skipped
                // callbacks are not counted.
                Raise(OnlineMonitorTick, new OnlineMonitorTickEventArgs(tickCount, tickCount * TickInterval, sourceTypes));
                var uiTick = new OnlineMonitorUITickEventArgs(new MonitorTick(tickCount));
                // The check runs on the UI thread when the posted callback executes, so UI ticks
                // posted before Stop are dropped.
                _uiContext.Post(s => { if (IsRunning) Raise(OnlineMonitorUITick, uiTick); }, null);
            }
            finally
            {
                // Reset in finally so that an exception from a handler does not block all later
                // ticks.
                _ticking = 0;
            }
        }

        private void Raise<T>(EventHandler<T> handler, T args) where T : EventArgs
        {
            if (handler != null)
            {
                handler(this, args);
            }
        }

        /// <summary>A tick of 250 ms: the 2 Hz blink phase changes every tick, the 1 Hz phase every second tick.</summary>
        private sealed class MonitorTick : IOnlineMonitorTick
        {
            public MonitorTick(int tickCount)
            {
                TickCount = tickCount;
            }

            public decimal TickCount { get; private set; }

            public bool Is1HzOn
            {
                // Uses decimal division. Ticks 0 and 1 give 0 and 0.5 (on), ticks 2 and 3 give 1
                // and 1.5 (off), and tick 4 gives 2 % 2 = 0 (on). The phase thus flips every two
                // ticks, a 1-second period at 250 ms per tick.
                get { return TickCount / 2 % 2 < 1; }
            }

            public bool Is2HzOn
            {
                // On for even ticks and off for odd ones, a 500 ms period.
                get { return TickCount % 2 == 0; }
            }

            public override string ToString()
            {
                return "Tick " + TickCount;
            }
        }
    }
}
