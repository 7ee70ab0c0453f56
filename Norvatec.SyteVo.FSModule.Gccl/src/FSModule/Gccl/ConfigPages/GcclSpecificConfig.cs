/*
 * Backs the device-specific configuration page, holding an editable number of occupied stations,
 * its allowed range, and a snapshot of the device status. LoadCore takes the count from the shared
 * default routing configuration and the range from the register interface, then refreshes the
 * status. SaveCore acts only when the count differs from the routing configuration. It writes the
 * count back, recomputes bit availability of both bit providers inside one process-image change
 * transaction, and then passes the count to both function-block providers. Every property raises
 * OnModified only when its value actually changes.
 */
using Microsoft.Practices.CompositeUI;
using SolsaTra.V1.Obfuscation;
using Norvatec.SyteVo.FSModule.Gateway.Common.ConfigPages;
using Norvatec.SyteVo.FSModule.Gateway.Common.Module;
using Norvatec.SyteVo.FSModule.Gateway.Common.PI.Provider.DirectOut;
using Norvatec.SyteVo.FSModule.Gateway.Common.PI.Provider.InputObjectsOfGateway;
using Norvatec.SyteVo.FSModule.Gateway.Common.Routing.CpuToNetwork;
using Norvatec.SyteVo.FSModule.Gateway.Common.Routing.NetworkToCpu;
using Norvatec.SyteVo.FSModule.Gccl.RI;
using Norvatec.SyteVo.FSModule.Gccl.Routing.CpuToNetwork;
using Norvatec.SyteVo.FSModule.Gccl.Routing.NetworkToCpu;
using Norvatec.SyteVo.FSModule.Gccl.Routing;
using SolsaTra.V1.PI;

namespace Norvatec.SyteVo.FSModule.Gccl.ConfigPages
{
    [DontObfuscateProperties]
    sealed class GcclSpecificConfig : GWBaseConfig
    {
        #region Device-Service-Dependencies

        /// <summary>
        /// Properties marked ServiceDependency are filled in by the CompositeUI container, and
        /// LoadCore, SaveCore and LoadDeviceStatus dereference them without null checks, so all of
        /// them must be injected before any of these methods runs.
        /// </summary>
        [ServiceDependency]
        public IGcclModuleRIRevision1 RI { get; set; }

        [ServiceDependency]
        public GWModuleState State { get; set; }

        [ServiceDependency]
        public GcclDefaultDefaultRoutingConfiguration DefaultRoutingConfiguration { get; set; }

        [ServiceDependency]
        public InputObjectOfGatewayBitProvider InputObjectOfGatewayBitProvider { get; set; }

        [ServiceDependency]
        public DirectOutBitProvider DirectOutBitProvider { get; set; }

        [ServiceDependency]
        public IProcessImageEvents ProcessImageEvents { get; set; }

        [ServiceDependency]
        public GcclNetworkToCpuFBProvider NetworkToCpuFBProvider { get; set; }

        [ServiceDependency]
        public GcclCpuToNetworkFBProvider CpuToNetworkFBProvider { get; set; }
        #endregion

        #region Properties

        private int _numberOfOccupiedStations;
        /// <summary>
        /// This is the editable value; neither the setter nor SaveCore clamps it to
        /// NumberOfOccupiedStationsMin..NumberOfOccupiedStationsMax.
        /// </summary>
        public int NumberOfOccupiedStations
        {
            get { return _numberOfOccupiedStations; }
            set
            {
                if (_numberOfOccupiedStations != value)
                {
                    _numberOfOccupiedStations = value;
                    OnModified("NumberOfOccupiedStations");
                }
            }
        }

        private int _numberOfOccupiedStationsMin;
        /// <summary>
        /// The minimum and maximum are read from the register interface in LoadCore and have
        /// private setters, so callers can only read them.
        /// </summary>
        public int NumberOfOccupiedStationsMin
        {
            get { return _numberOfOccupiedStationsMin; }
            private set
            {
                if (_numberOfOccupiedStationsMin != value)
                {
                    _numberOfOccupiedStationsMin = value;
                    OnModified("NumberOfOccupiedStationsMin");
                }
            }
        }

        private int _numberOfOccupiedStationsMax;
        public int NumberOfOccupiedStationsMax
        {
            get { return _numberOfOccupiedStationsMax; }
            private set
            {
                if (_numberOfOccupiedStationsMax != value)
                {
                    _numberOfOccupiedStationsMax = value;
                    OnModified("NumberOfOccupiedStationsMax");
                }
            }
        }

        private int? _statusNumberOfOccupiedStations;
        /// <summary>
        /// Like the other status properties, this is null whenever the module state reports no
        /// connection, which lets a page tell an unknown value apart from zero.
        /// </summary>
        public int? StatusNumberOfOccupiedStations
        {
            get { return _statusNumberOfOccupiedStations; }
            private set
            {
                if (_statusNumberOfOccupiedStations != value)
                {
                    _statusNumberOfOccupiedStations = value;
                    OnModified("StatusNumberOfOccupiedStations");
                }
            }
        }
        private int? _statusStationNumber;
        public int? StatusStationNumber
        {
            get { return _statusStationNumber; }
            private set
            {
                if (_statusStationNumber != value)
                {
                    _statusStationNumber = value;
                    OnModified("StatusStationNumber");
                }
            }
        }

        /// <summary>
        /// Unlike the other status properties, this one has a public setter.
        /// </summary>
        private int? _statusTransmissionSpeed;
        public int? StatusTransmissionSpeed
        {
            get { return _statusTransmissionSpeed; }
            set
            {
                if (_statusTransmissionSpeed != value)
                {
                    _statusTransmissionSpeed = value;
                    OnModified("StatusTransmissionSpeed");
                }
            }
        }

        #endregion

        #region Protected Methods

        protected override void LoadCore()
        {
            // The current count comes from the default routing configuration, not from
            // RI.ConfigNumberOfOccupiedStations, because SaveCore compares against and writes to
            // that same configuration.
            NumberOfOccupiedStations = DefaultRoutingConfiguration.NumberOfOccupiedStations;
            NumberOfOccupiedStationsMin = RI.ConfigNumberOfOccupiedStationsMin;
            NumberOfOccupiedStationsMax = RI.ConfigNumberOfOccupiedStationsMax;
            // The status is refreshed on every load, after the configuration values are set.
            LoadDeviceStatus();
        }

        protected override void SaveCore()
        {
            // work only on a changed number of occupied stations
            if (DefaultRoutingConfiguration.NumberOfOccupiedStations != NumberOfOccupiedStations)
            {
                // The routing configuration is updated before the providers are called, so any
                // provider that reads it sees the new count.
                DefaultRoutingConfiguration.NumberOfOccupiedStations = NumberOfOccupiedStations;
                // Both availability updates run inside one change transaction, so they are grouped
                // as a single process-image change.
                using (ProcessImageEvents.BeginChangeTransaction())
                {
                    DirectOutBitProvider.UpdateBitAvailabilities();
                    InputObjectOfGatewayBitProvider.UpdateBitAvailabilities();
                }
                // Both function-block providers receive the new count after the transaction has
                // been closed.
                CpuToNetworkFBProvider.SetNumberOfOccupiedStations(NumberOfOccupiedStations);
                NetworkToCpuFBProvider.SetNumberOfOccupiedStations(NumberOfOccupiedStations);
            }
        }

        #endregion

        #region public

        /// <summary>
        /// Each status value is read only when State.Connected is true. When disconnected, all
        /// three become null. This method does not call RI.ReadOnlineDeviceStatusBlock, so it shows
        /// whatever values the register interface currently holds.
        /// </summary>
        public void LoadDeviceStatus()
        {
            StatusStationNumber = State.Connected ? RI.StatusDeviceAddress : (int?)null;
            StatusTransmissionSpeed = State.Connected ? RI.StatusTransmissionSpeed : (int?)null;
            StatusNumberOfOccupiedStations = State.Connected ? RI.StatusNumberOfOccupiedStations : (int?)null;
        }

        #endregion
    }
}
