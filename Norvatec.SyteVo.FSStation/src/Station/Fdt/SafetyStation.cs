/*
 * Builds the station for a head DTM and publishes its parts. Status, process images, module types,
 * the online monitor and the UI are registered as services of its own WorkItem, and
 * QueryFdtInterface hands out either these services or the station itself. DTMs register their
 * callback interfaces back through SetDtmInterface, and the station looks them up by type. It also
 * keeps the project's dirty state, copies status changes into the FlexiLink process image and the
 * UI lock, acts on FlexiLink connect and disconnect requests for its letter, and lists its FDT
 * functions. Dispose unhooks the FlexiLink events, stops the monitor and disposes modules in
 * reverse order before the WorkItem.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Threading;
using Microsoft.Practices.CompositeUI;
using Norvatec.SyteVo.FSStation.Station.Model;
using FSResourceManagement;
using SolsaTra.PrivateInterfaces.Fdt;
using SolsaTra.V1.Implementations.PI;
using SolsaTra.V1.Module.Module;
using SolsaTra.V1.PI;
using SolsaTra.V1.Station.Cab;
using SolsaTra.V1.Station.Cml;
using SolsaTra.V1.Station.Fdt;
using SolsaTra.V1.Station.Fdt.FdtFunctions;
using SolsaTra.V1.Station.FlexiLink;
using SolsaTra.V1.Station.Module;
using SolsaTra.V1.Station.Online;
using SolsaTra.V1.Station.PI;
using SolsaTra.V1.Station.Status;
using SolsaTra.V1_4_1.Station.Status;
using SolsaTra.V1_6_1.Station.Configuration;

namespace Norvatec.SyteVo.FSStation.Station.Fdt
{
    /// <summary>
    /// The safety station behind a head DTM: its module list (CPU, backplane modules by slot, the device
    /// chains on the EFI channels), tag names, status, persistence and FDT functions. The DTMs reach its
    /// parts through <see cref="QueryFdtInterface{T}"/>, the modules through the services of its root
    /// work item.
    /// </summary>
    public sealed partial class SafetyStation : ICabStation<WorkItem>, IStationMisc, IStationFdtFunctions,
        IStationReadOnlyHandler, IStationProject, IFlexiLinkStation, IOnlineOperationInterceptor
    {
        /// <summary>
        /// Function ids the frame passes in: 100 gets the configuration window from
        /// CreatePresentationObject, and 200 is the identify entry.
        /// </summary>
        public const int ConfigurationFunctionId = 100;
        public const int IdentifyFunctionId = 200;

        /// <summary>
        /// Holds callbacks by the exact type they were registered under; a lookup by any other
        /// type, even a base interface, finds nothing.
        /// </summary>
        private readonly Dictionary<Type, object> _dtmInterfaces = new Dictionary<Type, object>();
        private readonly SynchronizationContext _uiContext;
        private readonly WorkItem _wi = new WorkItem();
        private readonly StationStatus _status = new StationStatus();
        private readonly ProcessImage _processImage = new ProcessImage();
        private readonly FlexiLinkProcessImage _flexiLinkProcessImage;
        private readonly ModuleTypeProvider _moduleTypes;
        private readonly IFlexiLinkOperations _flexiLinkOperations;
        private string _userInfo;
        private bool _isDirty;

        internal SafetyStation(CreateStationInfo info)
        {
            // Captured so that later work, such as SyncTopology after a scan, is posted back to
            // the creating thread; without a current context, the plain SynchronizationContext
            // posts to the thread pool.
            _uiContext = SynchronizationContext.Current ?? new SynchronizationContext();
            // The provider gets the required bus categories followed by the supported ones; a null
            // supported list is treated as empty.
            _moduleTypes = new ModuleTypeProvider(info.RequiredBusCategories.Concat(info.SupportedBusCategories ?? new string[0]));
            // Set before any load; LoadInstance replaces it only when it is Unknown.
            _status.Letter = info.Letter;
            _flexiLinkProcessImage = new FlexiLinkProcessImage { Letter = info.Letter, IsAvailable = _status.IsFlexiLink };
            // The same status and process image objects are registered under several interfaces,
            // so every one of them reaches one shared instance.
            _wi.Services.Add(typeof(IStationStatus), _status);
            _wi.Services.Add(typeof(IStationStatus4), _status);
            _wi.Services.Add(typeof(IProcessImage), _processImage);
            _wi.Services.Add(typeof(IProcessImageEvents), _processImage);
            _wi.Services.Add(typeof(IProcessImageExtensions), _processImage);
            _wi.Services.Add(typeof(IModuleTypeProvider), _moduleTypes);
            _wi.Services.Add(typeof(IStationCml), this);
            _wi.Services.Add(typeof(IStationProject), this);
            _wi.Services.Add(typeof(IOnlineOperationInterceptor), this);
            _wi.Services.Add(typeof(IOnlineStation), _monitor);
            _wi.Services.Add(typeof(SolsaTra.V1.Module.Gateway.IGatewaySupportingHead), this);
            _wi.Services.Add(typeof(SolsaTra.V1.Station.UI.IStationUI), _stationUI);
            _status.Changed += Status_Changed;
            // Any process image change marks the project dirty.
            _processImage.Changed += delegate { SetDirty(); };
            _flexiLinkOperations = info.FlexiLinkOperations;
            // FlexiLink operations are optional; without them, network connect and disconnect
            // requests never reach the station.
            if (_flexiLinkOperations != null)
            {
                _flexiLinkOperations.ConnectingStation += FlexiLinkOperations_ConnectingStation;
                _flexiLinkOperations.DisconnectingStation += FlexiLinkOperations_DisconnectingStation;
            }
        }

        public WorkItem WI
        {
            get { return _wi; }
        }

        public T QueryFdtInterface<T>()
        {
            // The station itself wins when it implements T. Otherwise the WorkItem service of that
            // type is used, and default(T) when there is none or it isn't a T.
            object part = this is T ? this : _wi.Services.Get(typeof(T));
            return part is T ? (T)part : default(T);
        }

        public void SetDtmInterface<T>(T dtmInterface)
        {
            // A later registration of the same type replaces the earlier one; registering null
            // makes the lookup return null.
            _dtmInterfaces[typeof(T)] = dtmInterface;
        }

        private T GetDtmInterface<T>() where T : class
        {
            object dtmInterface;
            _dtmInterfaces.TryGetValue(typeof(T), out dtmInterface);
            return dtmInterface as T;
        }

        public void Dispose()
        {
            // Unhooked first, so the FlexiLink operations object no longer references or calls
            // this station.
            if (_flexiLinkOperations != null)
            {
                _flexiLinkOperations.ConnectingStation -= FlexiLinkOperations_ConnectingStation;
                _flexiLinkOperations.DisconnectingStation -= FlexiLinkOperations_DisconnectingStation;
            }
            _monitor.Stop();
            // Reversing disposes later modules before earlier ones; ToList copies the sequence
            // before any module is disposed.
            foreach (IModule module in AllModules().Reverse().ToList())
            {
                module.Dispose();
            }
            _modules.Clear();
            // With no CPU, VerifyDataSet returns false and SyncTopology does nothing.
            _cpu = null;
            _wi.Dispose();
        }

        #region IStationMisc

        public event PropertyChangedEventHandler PropertyChanged;

        public string DtmProcessImage { get; set; }

        public bool IsLegacyFdtApplication
        {
            get { return false; }
        }

        public void SetLanguage(int lcid)
        {
            // GetCultureInfo throws CultureNotFoundException for an lcid with no culture; the UI
            // culture changes only on the calling thread.
            CultureInfo culture = CultureInfo.GetCultureInfo(lcid);
            Thread.CurrentThread.CurrentUICulture = culture;
            FSResourceManager.CurrentCulture = culture;
        }

        public void SetUserInfo(string xmlUserInfo)
        {
            _userInfo = xmlUserInfo;
        }

        #endregion

        #region IStationFdtFunctions

        public event EventHandler FdtFunctionsChanged;

        public IList<FdtFunctionInfo> FdtFunctions
        {
            // Built fresh on each read, so the identify entry's Enabled reflects whether
            // identifying is possible at that moment.
            get
            {
                var functions = new List<FdtFunctionInfo>
                {
                    new FdtFunctionInfo { FunctionId = ConfigurationFunctionId, Label = "fdtConfiguration", IsStandardFunction = true, HasUI = true, Enabled = true },
                    new FdtFunctionInfo { FunctionId = IdentifyFunctionId, Label = Resources.ResourceHelper.ResourcePackage.GetString("cl0FunctionIdentify"), Enabled = IsOperationPossible(SolsaTra.V1.Station.Fdt.Online.OnlineOperationType.Identify) }
                };
                return functions;
            }
        }

        public void InvokeFdtFunction(int functionId)
        {
        }

        private void OnFdtFunctionsChanged()
        {
            var handler = FdtFunctionsChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        #endregion

        #region IStationReadOnlyHandler

        public void SetReadOnly(bool isReadOnly)
        {
            // Routed through the status; any resulting Changed event is handled by Status_Changed.
            _status.IsReadOnly = isReadOnly;
        }

        private void Status_Changed(object sender, SolsaTra.V1.Misc.NotifyPropertiesChanged e)
        {
            // Every status change copies the letter, mode and availability into the FlexiLink
            // image, whichever property changed.
            _flexiLinkProcessImage.Letter = _status.Letter;
            _flexiLinkProcessImage.Mode = _status.FlexiLinkMode;
            _flexiLinkProcessImage.IsAvailable = _status.IsFlexiLink;
            // Only a CanEditConfiguration change fires the global LockUI topic, which locks the UI
            // when editing is not allowed.
            if (e.IsPropertyChanged("CanEditConfiguration"))
            {
                _wi.EventTopics[GlobalCabEvents.LockUI].Fire(this, new LockUIEventArgs(!_status.CanEditConfiguration), null, Microsoft.Practices.CompositeUI.EventBroker.PublicationScope.Global);
            }
        }

        #endregion

        #region IStationProject

        public bool IsDirty
        {
            // True when the station flag is set or any module reports itself modified, so clearing
            // the flag alone may leave it true.
            get { return _isDirty || AllModules().Any(IsModuleModified); }
        }

        public event Action<bool> IsDirtyChanged;

        public void ResetDirty()
        {
            _isDirty = false;
            OnIsDirtyChanged(false);
        }

        /// <summary>
        /// Raises IsDirtyChanged(true) only when dirty; a clean state raises nothing.
        /// </summary>
        public void UpdateIsDirty()
        {
            if (IsDirty)
            {
                OnIsDirtyChanged(true);
            }
        }

        public void OnProjectRelevantChange(ProjectChange change)
        {
            // Every kind of change marks the project dirty; the change value is not inspected.
            SetDirty();
        }

        public IDisposable BeginChangeTransaction()
        {
            // Changes made inside the returned scope belong to the process image's transaction,
            // which disposing the scope ends.
            return _processImage.BeginChangeTransaction();
        }

        /// <summary>
        /// Raises IsDirtyChanged(true) on each call, even when the project is already dirty.
        /// </summary>
        private void SetDirty()
        {
            _isDirty = true;
            OnIsDirtyChanged(true);
        }

        private void OnIsDirtyChanged(bool isDirty)
        {
            var handler = IsDirtyChanged;
            if (handler != null)
            {
                handler(isDirty);
            }
        }

        #endregion

        #region IFlexiLinkStation, IOnlineOperationInterceptor

        public IFlexiLinkProcessImage ProcessImage
        {
            get { return _flexiLinkProcessImage; }
        }

        public void ShowProcessImageView()
        {
        }

        public void OnFlexiLinkUIVisibleChanged(SolsaTra.V1.Station.UI.StationView flexiLinkView)
        {
        }

        /// <summary>The FlexiLink network connects this station (its letter) through the comm DTM's FlexiLink operations.</summary>
        private void FlexiLinkOperations_ConnectingStation(object sender, FlexiLinkStationEventArgs e)
        {
            // Acts only on requests for this station's letter, and only when the online state
            // allows connecting; all other requests are ignored.
            if (e.Letter == _status.Letter && IsOperationPossible(SolsaTra.V1.Station.Fdt.Online.OnlineOperationType.Connect))
            {
                Connect();
            }
        }

        private void FlexiLinkOperations_DisconnectingStation(object sender, FlexiLinkStationEventArgs e)
        {
            // Same rule as for connecting: matching letter, and a disconnect that is possible
            // right now.
            if (e.Letter == _status.Letter && IsOperationPossible(SolsaTra.V1.Station.Fdt.Online.OnlineOperationType.Disconnect))
            {
                Disconnect();
            }
        }

        public event EventHandler<OnlineOperationInterceptorEventArgs> OnlineOperationInterception;

        /// <summary>
        /// Lets outside code raise the interception event for the station, which is passed as the
        /// sender.
        /// </summary>
        public void RaiseOnlineOperationInterception(OnlineOperationInterceptorEventArgs args)
        {
            var handler = OnlineOperationInterception;
            if (handler != null)
            {
                handler(this, args);
            }
        }

        #endregion
    }
}
