/*
 * Runs the FlexiLink channel of the RK512 communication DTM: it tracks the child stations that
 * have registered with it, each identified by a FlexiLinkLetter, and keeps one delegating process
 * image per letter that forwards to the matching station's own process image. From the set bits of
 * those images it derives two FlexiLink ids and writes them into every registered station's
 * status, recomputing whenever an image changes or a station is added, removed or re-lettered.
 * Topology callbacks and the add, delete, identify and scan operations assign letters to child
 * DTMs; scans send Identify requests to the comm server one letter at a time, and the completion
 * handler starts the next. Operations hold the comm server Lock/Unlock pair, and during an
 * asynchronous identify or scan the lock stays held until the completion handler releases it.
 * Property notifications go through one shared change transaction that nested
 * BeginChangeTransaction calls reuse.
 */
namespace Norvatec.CommDtm.RK512CommDtm
{
	using CWBaseDefinitions;
	using CyleNor;
	using SolsaTra.V1.Dtm;
	using SolsaTra.V1.Implementations.Element;
	using SolsaTra.V1.Implementations.Hardware;
	using SolsaTra.V1.Implementations.Misc;
	using SolsaTra.V1.Implementations.Station.FlexiLink;
	using SolsaTra.V1.Misc;
	using SolsaTra.V1.PI;
	using SolsaTra.V1.Station.Fdt;
	using SolsaTra.V1.Station.Fdt.FdtParameters;
	using SolsaTra.V1.Station.FlexiLink;
	using SolsaTra.V1.Station.Online;
	using SolsaTra.V1.Station.Status;
	using SolsaTra.V1.Station.UI;
	using SolsaTra.V1_3_2.GPPro;
	using SolsaTra.V1_4_0.Element;
	using SolsaTra.V1_4_0.Station.FlexiLink;
	using Jigfdt.Fdt100;
	using Norvatec.CommDtm.RK512CommServer;
	using Norvatec.CommDtm.RK512CommServer.Common;
	using Norvatec.CommDtm.RK512CommServer.FlexiLink;
	using Norvatec.SyteVo.Misc.Utils;
	using Norvatec.RK512CommServer.Common;
	using System;
	using System.Collections.Generic;

	/// <summary>
	/// Description of FlexiLinkChannel.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	internal sealed class FlexiLinkChannel : RK512CommDtmChannel, IFlexiLinkOperations2, IFlexiLinkOperations, ITransactionalNotifyPropertiesChanged, IFdtChannelSubTopology
	{
		#region Constants

		/// <summary>
		/// Name of the FDT parameter that GetEfiAlignmentData reads from a station, at the empty
		/// DTM address.
		/// </summary>
		private const string FlexiLinkDeviceSpecificDataParameter = "FlexiLinkDeviceSpecificData";
		/// <summary>
		/// Passed with a station system tag to OpenActiveXRequest by OpenConfigurationUI; used by
		/// AddStation and EditStation.
		/// </summary>
		private const int ConfigurationFunctionId = 100;
		/// <summary>
		/// Requested by OpenFlexiLinkOverview, and only when the function entry with this id exists
		/// and its status is OFFLINE.
		/// </summary>
		private const int ShowFlexiLinkFunctionId = 300;

		#endregion Constants

		#region Fields

		/// <summary>
		/// Cached mode. GetMode overwrites it with the modes of the registered stations and puts it
		/// back to OneAndTwo whenever it holds Unavailable.
		/// </summary>
		private FlexiLinkMode _mode = FlexiLinkMode.OneAndTwo;

		/// <summary>
		/// Written only by CalculateFlexiLinkIds through the private property setters, which raise
		/// a notification only when the value really changes.
		/// </summary>
		private int _flexiLinkIdEfi1;
		private int _flexiLinkIdEfi2;

		/// <summary>
		/// Becomes ScanInProcess only after the comm server accepts an Identify request, and
		/// returns to None in CurrentStationScanFinished. Child-add handling and LetterForStation
		/// use it to give a new child the letter being scanned.
		/// </summary>
		private FlexiLinkChannelState _channelState;
		private FlexiLinkLetter _currentStationForScan;
		/// <summary>
		/// Kept so that HandleNetworkScanFinished can report the end of the whole scan to the
		/// invoker after the last letter is done.
		/// </summary>
		private string _scanNetworkInvokeId;

		private bool _showWarningIfPIBitChanges;

		/// <summary>
		/// Makes OnRelease unsubscribe only once, even when it is called again.
		/// </summary>
		private bool _released;
		/// <summary>
		/// Non-None only inside AddStation, so that ValidateAddChild initializes the child being
		/// created with the requested letter; the finally block there resets it.
		/// </summary>
		private FlexiLinkLetter _addingStationLetter;

		/// <summary>
		/// Filled by RegisterStation. Every lookup by letter walks this list and returns the first
		/// station whose status reports that letter.
		/// </summary>
		private readonly List<IStation> _registeredStations = new List<IStation>();

		/// <summary>
		/// Queue for a network scan: element 0 is the letter being or about to be identified, and
		/// it is removed once its identify finishes.
		/// </summary>
		private readonly List<FlexiLinkLetter> _stationsForScan = new List<FlexiLinkLetter>();

		/// <summary>
		/// Holds four images, one per letter, created in the constructor; they keep their identity
		/// while the station they wrap changes.
		/// </summary>
		private readonly List<DelegatingFlexiLinkProcessImage> _flexiLinkPIs = new List<DelegatingFlexiLinkProcessImage>();

		private readonly ITemporaryElementsProvider _temporaryElementsProvider = new TemporaryElementsProvider();

		/// <summary>
		/// The one transaction object shared by every BeginChangeTransaction call and by
		/// OnPropertyChanged.
		/// </summary>
		private readonly NotifyPropertiesChangedTransaction _changeTransaction;

		#endregion Fields

		#region Constructors and finalizer

		public FlexiLinkChannel(string channelName, CWBaseDTM dtmModule, CWBaseComm commModule, CWBaseBusinessObject businessObjectModule, params string[] commCategories)
			: base(channelName, RK512CommServerChannel.FlexiLink, dtmModule, commModule, businessObjectModule, commCategories)
		{
			// Must exist before CalculateFlexiLinkIds runs, because that method opens a change
			// transaction.
			_changeTransaction = new NotifyPropertiesChangedTransaction(this);

			// At this point no delegating images and no stations exist yet, so GetPIBytes returns
			// an empty array and both ids are computed from it.
			CalculateFlexiLinkIds();
			CreateFlexiLinkPIs();

			// Removed again in OnRelease.
			DTMModule.Delegates.DelegateStateChanged += OnStateChanged;
		}

		private void CreateFlexiLinkPIs()
		{
			CreateFlexiLinkPI(FlexiLinkLetter.FlexiLinkOne);
			CreateFlexiLinkPI(FlexiLinkLetter.FlexiLinkTwo);
			CreateFlexiLinkPI(FlexiLinkLetter.FlexiLinkThree);
			CreateFlexiLinkPI(FlexiLinkLetter.FlexiLinkFour);
		}

		/// <summary>
		/// Each image's Changed event recomputes the FlexiLink ids, so a bit change in any wrapped
		/// station updates all stations.
		/// </summary>
		private void CreateFlexiLinkPI(FlexiLinkLetter letter)
		{
			var pi = new DelegatingFlexiLinkProcessImage(letter);
			pi.Changed += FlexiLinkProcessImage_Changed;
			_flexiLinkPIs.Add(pi);
		}

		/// <summary>
		/// The base release runs on every call, while the channel's own unsubscribing runs only the
		/// first time.
		/// </summary>
		protected override void OnRelease()
		{
			if (!_released)
			{
				_released = true;

				foreach (DelegatingFlexiLinkProcessImage pi in _flexiLinkPIs)
				{
					pi.Changed -= FlexiLinkProcessImage_Changed;
				}
				_flexiLinkPIs.Clear();

				DTMModule.Delegates.DelegateStateChanged -= OnStateChanged;
			}

			base.OnRelease();
		}

		#endregion Constructors and finalizer

		#region IFdtChannelSubTopology

		/// <summary>
		/// Called when another DTM is added to-tag as a child. DTM is added underneath the Owner (Gateway, System DTM) in the topology
		/// if this method returns true.
		/// At this point, the query interfaces are usable, but the process data connections are not yet connected to other DTMs.
		/// </summary>
		/// <param name="childsystemTag">Topology Child's systemTag which was added.</param>
		/// <returns>True to accept the child. False to ignore the child.</returns>
		protected override bool HandleIFdtChannelSubTopology_OnAddChild(string childsystemTag)
		{
			// The base class can veto first; when it does, the child is rejected and nothing else
			// here runs.
			bool result = base.HandleIFdtChannelSubTopology_OnAddChild(childsystemTag);

			if (!result)
			{
				return false;
			}

			Tracer.TraceIn();

			result = true;

			// During a scan the new child is the station just identified, so it gets the scanned
			// letter. Outside a scan and outside the standard frame the child is accepted without
			// initialization, because AddStation initializes it itself.
			if (_channelState == FlexiLinkChannelState.ScanInProcess)
			{
				InitStation(childsystemTag, _currentStationForScan);
			}
			else if (OwnerDtmModule.IsRunningUnderStandardFrame)
			{
				FlexiLinkLetter nextFreeLetter = GetFirstEmptyLetter();

				// Rejects the child when all valid letters already have a station.
				result = nextFreeLetter != FlexiLinkLetter.None;
				
				if (result)
				{
					using (BeginChangeTransaction())
					{
						// The comm server stays locked while the station gets its mode and the
						// notifications are raised, and the finally releases it even if
						// InitStation throws.
						OwnerDtmModule.RK512CommServer.Lock();
						try
						{
							InitStation(childsystemTag, nextFreeLetter);

							// ReSharper disable ExplicitCallerInfoArgument
							OnPropertyChanged("OperationStatus");
							OnPropertyChanged("StationStatus");
							// ReSharper restore ExplicitCallerInfoArgument
						}
						finally
						{
							OwnerDtmModule.RK512CommServer.Unlock();
						}
					}
				}
			}

			Tracer.TraceOut();

			return result;
		}

		/// <summary>
		/// Called when another DTM is removed from the to-be-tag. At this point, the query interfaces are still usable, but not the process data connections.
		/// </summary>
		/// <param name="childsystemTag">Topology Child's systemTag which was added.</param>
		/// <returns>True to accept the delete. False to ignore the child.</returns>
		protected override bool HandleIFdtChannelSubTopology_OnRemoveChild(string childsystemTag)
		{
			bool result = false;

			Tracer.TraceIn();

			using (BeginChangeTransaction())
			{
				// Removing a child recomputes the ids and refreshes the status notifications; the
				// removal itself is always accepted.
				CalculateFlexiLinkIds();

				// ReSharper disable ExplicitCallerInfoArgument
				OnPropertyChanged("OperationStatus");
				OnPropertyChanged("StationStatus");
				// ReSharper restore ExplicitCallerInfoArgument
			}

			result = true;

			Tracer.TraceOut();

			return result;
		}

		bool IFdtChannelSubTopology.ValidateAddChild(string childsystemTag)
		{
			if (OwnerDtmModule.IsRunningUnderStandardFrame)
			{
				// Under the standard frame, a child is refused once the registered stations reach
				// the number of valid letters.
				if (_registeredStations.Count >= SbusInfo.ValidLetterCount)
				{
					return false;
				}
			}

			IHeadDtm childDtm = OwnerDtmModule.Topology.GetDtmForSystemTag(childsystemTag) as IHeadDtm;
			
			try
			{
				if (childDtm != null)
				{
					// initialize station such that validation checks (e.g. max station count or max based fail safe parameter counts) can be checked
					childDtm.InitStation(OwnerDtmModule.ScanXmlParameter, LetterForStation, this);
				}
			}
			finally
			{
				OwnerDtmModule.Topology.ReleaseDtmForSystemTag(childsystemTag);
			}

			return base.ValidateAddChild(childsystemTag);
		}

		/// <summary>
		/// Priority order: the letter being scanned, then the letter AddStation is adding, then the
		/// first free letter, which is None when every letter is taken.
		/// </summary>
		private FlexiLinkLetter LetterForStation
		{
			get
			{
				if (_channelState == FlexiLinkChannelState.ScanInProcess)
				{
					return _currentStationForScan;
				}
				else if (_addingStationLetter != FlexiLinkLetter.None)
				{
					return _addingStationLetter;
				}
				else
				{
					return GetFirstEmptyLetter();
				}
			}
		}

		/// <summary>
		/// Called when another DTM is removed from the to-tag. At this point, the query interfaces are still usable, but not the process data connections.
		/// </summary>
		/// <param name="childsystemTag">Topology Child's systemTag which was added.</param>
		/// <returns>True to accept the delete. False to ignore the child.</returns>
		protected override bool HandleIFdtChannelSubTopology_ValidateRemoveChild(string childsystemTag)
		{
			// Removal is always accepted.
			bool result = false;

			Tracer.TraceIn();

			result = true;

			Tracer.TraceOut();

			return result;
		}

		#endregion

		#region Station and channel handling

		/// <summary>
		/// Walks SbusInfo.ValidLetters in their order and returns the first one that no child
		/// station reports. Each step enumerates all children again through
		/// GetFlexiLinkStationSystemTag.
		/// </summary>
		private FlexiLinkLetter GetFirstEmptyLetter()
		{
			foreach (FlexiLinkLetter l in SbusInfo.ValidLetters)
			{
				string systemTag = GetFlexiLinkStationSystemTag(l);

				if (string.IsNullOrEmpty(systemTag))
				{
					return l;
				}
			}

			return FlexiLinkLetter.None;
		}

		/// <summary>
		/// Resolves every child node of this channel to a station and compares its status letter.
		/// Returns the first match, or null when there are no children or no child has the letter.
		/// </summary>
		internal string GetFlexiLinkStationSystemTag(FlexiLinkLetter letter)
		{
			string[] childs = OwnerDtmModule.GetChildNodes(ChannelName);
			if (childs == null)
			{
				return null;
			}

			foreach (string child in childs)
			{
				IStation station = GetStationBySystemTag(child);
				if (station != null)
				{
					IStationStatus status = station.QueryFdtInterface<IStationStatus>();
					if (status != null && status.Letter == letter)
					{
						return child;
					}
				}
			}

			return null;
		}

		/// <summary>
		/// A null or empty tag returns null without touching the topology. Otherwise the DTM is
		/// released in the finally on every path, including when it is not a head DTM.
		/// </summary>
		private IStation GetStationBySystemTag(string systemTag)
		{
			if (!string.IsNullOrEmpty(systemTag))
			{
				try
				{
					IDtm dtm = OwnerDtmModule.Topology.GetDtmForSystemTag(systemTag);
					IHeadDtm headDtm = dtm as IHeadDtm;
					if (headDtm != null)
					{
						return headDtm.Station;
					}
				}
				finally
				{
					OwnerDtmModule.Topology.ReleaseDtmForSystemTag(systemTag);
				}
			}

			return null;
		}

		/// <summary>
		/// A letter counts as registered only when a registered station reports it and exposes
		/// IFlexiLinkStation.
		/// </summary>
		private bool IsStationRegistered(FlexiLinkLetter letter)
		{
			return this.GetStationFdtInterface<IFlexiLinkStation>(letter) != null;
		}

		/// <summary>
		/// Returns default(T), which is null for the interface types used here, when no registered
		/// station has the letter.
		/// </summary>
		private T GetStationFdtInterface<T>(FlexiLinkLetter letter)
		{
			foreach (IStation station in _registeredStations)
			{
				IStationStatus status = station.QueryFdtInterface<IStationStatus>();
				if (status.Letter == letter)
				{
					return station.QueryFdtInterface<T>();
				}
			}

			return default(T);
		}

		private void DeleteStation(string systemTag)
		{
			// An empty or null tag is ignored, so deleting a free letter does nothing.
			if (!string.IsNullOrEmpty(systemTag))
			{
				OwnerDtmModule.DeleteChild(systemTag, ChannelName);
			}
		}

		/// <summary>
		/// Inits the station with the given status.
		/// </summary>
		/// <param name="childSystemTag">The system tag.</param>
		/// <param name="letter">The letter.</param>
		private void InitStation(string childSystemTag, FlexiLinkLetter letter)
		{
			IStation station = GetStationBySystemTag(childSystemTag);
			if (station == null)
			{
				// Thrown when the tag does not resolve to a head DTM station, for example when no
				// AddingNewStation handler filled in a system tag.
				throw new InvalidOperationException("No station found for the passed system tag.");
			}

			IStationStatus status = station.QueryFdtInterface<IStationStatus>();

			using (BeginChangeTransaction())
			using (status.BeginChangeTransaction())
			{
				// Ids are recomputed first. The mode is then taken from the other stations,
				// excluding this letter, so a new station joins the mode the network already uses.
				CalculateFlexiLinkIds();
				FlexiLinkMode mode = GetMode(letter);

				// Only has an effect if a station with this letter is already in the registered
				// list.
				UpdateStationFlexiLinkMode(letter, mode);

				// ReSharper disable ExplicitCallerInfoArgument
				OnPropertyChanged("OperationStatus");
				// ReSharper restore ExplicitCallerInfoArgument
			}
		}

		private void OpenConfigurationUI(string stationSystemTag)
		{
			string dummy = string.Empty;
			// An empty string is passed by reference as the request's extra argument.
			OwnerDtmModule.ActiveX.OpenActiveXRequest(stationSystemTag, ConfigurationFunctionId, ref dummy);
		}

		private void UpdateStationFlexiLinkMode(FlexiLinkLetter letter, FlexiLinkMode mode)
		{
			IStationStatus status = GetStationStatus(letter);
			if (status != null)
			{
				status.FlexiLinkMode = mode;
			}
		}

		/// <summary>
		/// Each registered station on another letter overwrites the cache, so the last one in
		/// ValidLetters order wins. For example, stations on One (OneAndHalf) and Three (OneAndTwo)
		/// with None excluded give OneAndTwo. With no stations the previous cached value is kept.
		/// </summary>
		private FlexiLinkMode GetMode(FlexiLinkLetter letterToExclude)
		{
			foreach (FlexiLinkLetter l in SbusInfo.ValidLetters)
			{
				if (l != letterToExclude)
				{
					IStationStatus status = GetStationStatus(l);
					if (status != null)
					{
						// add to cache
						_mode = status.FlexiLinkMode;
					}
				}
			}

			// Use cached value if there is now valid station in the FlexiLink network
			if (_mode == FlexiLinkMode.Unavailable)
			{
				_mode = FlexiLinkMode.OneAndTwo;
			}

			return _mode;
		}

		#endregion

		#region Station event handling

		private void OnAddingNewStation(AddingNewStationEventArgs args)
		{
			// The raise helpers pass this channel as the sender and fire through EventHelper.
			EventHelper.Fire(AddingNewStation, this, args);
		}

		private void OnConnectingStation(FlexiLinkStationEventArgs args)
		{
			EventHelper.Fire(ConnectingStation, this, args);
		}

		private void OnDisconnectingStation(FlexiLinkStationEventArgs args)
		{
			EventHelper.Fire(DisconnectingStation, this, args);
		}

		private void OnScanningStation(FlexiLinkStationEventArgs args)
		{
			EventHelper.Fire(ScanningStation, this, args);
		}

		#endregion
		#region Identification handling

		/// <summary>
		/// Initializes the station identification
		/// </summary>
		private void StartIdentifySingleStation(FlexiLinkLetter letter)
		{
			// The request goes to the letter's default EFI address. The scan state is set only
			// when the comm server accepts the request, so callers check _channelState afterwards
			// to learn whether a completion callback will follow.
			int address = SbusInfo.GetDefaultEfiAddress(letter);

			if (OwnerDtmModule.RK512CommServer.ScanRequest(ChannelType, ChannelName, address, FunctionCode.Identify, string.Empty))
			{
				_currentStationForScan = letter;
				_channelState = FlexiLinkChannelState.ScanInProcess;
			}
		}

		private void CalculateFlexiLinkIds()
		{
			using (BeginChangeTransaction())
			{
				// Reading Mode runs GetMode, which also refreshes the cached _mode.
				byte[] piBytes = GetPIBytes(Mode);

				// Both ids come from the same byte array, once with OneAndHalf and once with Two.
				FlexiLinkIdEfi1 = FlexiLinkExtensions.CalculateFlexiLinkId(FlexiLinkMode.OneAndHalf, piBytes);
				FlexiLinkIdEfi2 = FlexiLinkExtensions.CalculateFlexiLinkId(FlexiLinkMode.Two, piBytes);

				foreach (FlexiLinkLetter letter in SbusInfo.ValidLetters)
				{
					IStationStatus status = GetStationStatus(letter);
					if (status != null)
					{
						IProcessImageEvents pi = this.GetStationFdtInterface<IProcessImageEvents>(letter);
						if (pi != null)
						{
							// A station receives the ids only if it exposes both a status and
							// IProcessImageEvents; both transactions are open while the ids are
							// written.
							using (pi.BeginChangeTransaction())
							using (status.BeginChangeTransaction())
							{
								status.FlexiLinkIdEfi1 = FlexiLinkIdEfi1;
								status.FlexiLinkIdEfi2 = FlexiLinkIdEfi2;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Every letter with a delegating image adds a block of half of FlexiLinkPI.PIByteCount
		/// bytes, in ValidLetters order. Only the bits that GetBits returns for the mode and that
		/// read as set are copied.
		/// </summary>
		private byte[] GetPIBytes(FlexiLinkMode mode)
		{
			List<byte> allPiBytes = new List<byte>();
			foreach (FlexiLinkLetter letter in SbusInfo.ValidLetters)
			{
				IFlexiLinkProcessImage pi = GetStationProcessImage(letter);
				if (pi != null)
				{
					byte[] piBytes = new byte[FlexiLinkPI.PIByteCount / 2];
					IList<Bit> bits = pi.GetBits(mode);
					foreach (Bit bit in bits)
					{
						bool bitState = pi.GetBitState(bit);
						if (bitState)
						{
							// The byte offset wraps into the block. If the half size were 4, a set
							// bit with ByteOffset 5 and BitOffset 2 would OR 4 into byte 1 of the
							// block.
							int byteOffset = bit.ByteOffset % (FlexiLinkPI.PIByteCount / 2);
							byte o = piBytes[byteOffset];
							o |= (byte)(1 << bit.BitOffset);
							piBytes[byteOffset] = o;
						}
					}

					allPiBytes.AddRange(piBytes);
				}
			}

			return allPiBytes.ToArray();
		}

		#endregion

		#region Wrap process images

		private void UpdateWrappedProcessImages()
		{
			// Every registered station's process image transaction is collected in the disposable
			// collection, so all of them close together when the block ends, after rebinding.
			using (BeginChangeTransaction())
			using (DisposableCollection<IDisposable> disposables = new DisposableCollection<IDisposable>())
			{
				foreach (IStation station in _registeredStations)
				{
					IProcessImageEvents pi = station.QueryFdtInterface<IProcessImageEvents>();
					if (pi != null)
					{
						disposables.Add(pi.BeginChangeTransaction());
					}
				}

				foreach (DelegatingFlexiLinkProcessImage delegatingPi in _flexiLinkPIs)
				{
					// The delegating image wraps the process image of the registered station with
					// the same letter, or nothing when the letter is free.
					IFlexiLinkStation station = this.GetStationFdtInterface<IFlexiLinkStation>(delegatingPi.Letter);
					if (station == null)
					{
						delegatingPi.WrappedProcessImage = null;
					}
					else
					{
						delegatingPi.WrappedProcessImage = station.ProcessImage;
					}
				}
			}
		}

		#endregion

		#region Flexi Link network scan

		private void CurrentStationScanFinished()
		{
			_currentStationForScan = FlexiLinkLetter.None;
			_channelState = FlexiLinkChannelState.None;
		}

		private void ScanFlexiLinkNetwork(string invokeId)
		{
			// When the network does not allow a scan, completion is reported at once; under the
			// standard frame the overview is also opened.
			if (!OwnerDtmModule.FlexiLinkNetwork.CheckCanPerform(FlexiLinkOnlineOperation.Scan))
			{
				OwnerDtmModule.Events.OnInvokedFunctionFinished(invokeId, true);

				if (OwnerDtmModule.IsRunningUnderStandardFrame)
				{
					OpenFlexiLinkOverview();
				}

				return;
			}

			// From here on the lock is held until the scan either fails to start or
			// HandleNetworkScanFinished reaches the end of the queue.
			OwnerDtmModule.RK512CommServer.Lock();
			try
			{
				_scanNetworkInvokeId = invokeId;

				IList<FlexiLinkLetter> stationsToScan = new List<FlexiLinkLetter>();
				foreach (IFlexiLinkDeviceInfo info in OwnerDtmModule.FlexiLinkNetwork.Devices)
				{
					stationsToScan.Add(info.AssignedLetter);
				}
				// Every device letter the network reports is queued; duplicates stay in the queue.
				RegisterForScan(stationsToScan);

				// Subscribe before starting, so the completion of the first request cannot be
				// missed.
				OwnerDtmModule.RK512CommServer.OnFunctionCallFinished += HandleNetworkScanFinished;
				StartIdentifySingleStation(GetNextStationForScan());
			}
			catch
			{
				OwnerDtmModule.RK512CommServer.OnFunctionCallFinished -= HandleNetworkScanFinished;
				OwnerDtmModule.RK512CommServer.Unlock();
				throw;
			}

			// No identify is running, for example because the queue was empty or the request was
			// refused, so everything is undone here and completion is reported right away.
			if (_channelState != FlexiLinkChannelState.ScanInProcess)
			{
				_stationsForScan.Clear();
				OwnerDtmModule.RK512CommServer.OnFunctionCallFinished -= HandleNetworkScanFinished;
				OwnerDtmModule.RK512CommServer.Unlock();
				OwnerDtmModule.Events.OnInvokedFunctionFinished(invokeId, true);
			}
		}

		private void OpenFlexiLinkOverview()
		{
			string dummy = string.Empty;

			// The overview opens only when its function entry exists and is in OFFLINE status.
			CWBaseDefinitions.FunctionInfo.FunctionEntry functionEntry = OwnerDtmModule.Functions.GetFunctionEntry(ShowFlexiLinkFunctionId);
			if (functionEntry != null && functionEntry.Status == STATUS.OFFLINE)
			{
				OwnerDtmModule.ActiveX.OpenActiveXRequest(ShowFlexiLinkFunctionId, ref dummy);
			}
		}

		private FlexiLinkLetter GetNextStationForScan()
		{
			if (_stationsForScan.Count > 0)
			{
				return _stationsForScan[0];
			}

			return FlexiLinkLetter.None;
		}

		private void RegisterForScan(IEnumerable<FlexiLinkLetter> flexiLinkStations)
		{
			// Appends to the queue; List.Remove in UnregisterForScan removes only the first
			// occurrence of a letter.
			_stationsForScan.AddRange(flexiLinkStations);
		}

		private void UnregisterForScan(FlexiLinkLetter flexiLinkStation)
		{
			_stationsForScan.Remove(flexiLinkStation);
		}

		#endregion

		#region Internal helpers

		/// <summary>
		/// A linear search over the four images; returns null for a letter that has no image, such
		/// as None.
		/// </summary>
		private DelegatingFlexiLinkProcessImage GetStationProcessImageCore(FlexiLinkLetter letter)
		{
			foreach (DelegatingFlexiLinkProcessImage pi in _flexiLinkPIs)
			{
				if (pi.Letter == letter)
				{
					return pi;
				}
			}

			return null;
		}

		#endregion

		#region IRK512CommDtmChannel overrides

		public override bool CanExecuteFunction(FunctionCode function)
		{
			// Only a network scan is offered, and only when a FlexiLink network object exists and
			// reports the scan as enabled.
			return function == FunctionCode.ScanFlexNetwork &&
				OwnerDtmModule.FlexiLinkNetwork != null && OwnerDtmModule.FlexiLinkNetwork.CheckEnabled(FlexiLinkOnlineOperation.Scan);
		}

		public override bool ExecuteFunction(FunctionCode function, string invokeId)
		{
			switch (function)
			{
				// Returns true even when the scan could not be performed; the outcome is reported
				// through OnInvokedFunctionFinished.
				case FunctionCode.ScanFlexNetwork:
					ScanFlexiLinkNetwork(invokeId);

					return true;
			}

			return false;
		}

		#endregion IRK512CommDtmChannel overrides

		#region Event handling

		private void FlexiLinkProcessImage_Changed(object sender, EventArgs e)
		{
			CalculateFlexiLinkIds();
		}

		private void StationStatus_Changed(object sender, NotifyPropertiesChanged e)
		{
			// A station that changes its letter must be rebound, because images and lookups are
			// matched by letter.
			if (e.IsPropertyChanged("Letter"))
			{
				UpdateWrappedProcessImages();
			}

			// ReSharper disable ExplicitCallerInfoArgument
			OnPropertyChanged("StationStatus");
			// ReSharper restore ExplicitCallerInfoArgument
		}

		private void OnStateChanged(FDT_STATE oldState, FDT_STATE newState)
		{
			// A state change of the owning DTM changes which operations are offered, so both
			// status properties are refreshed.
			using (BeginChangeTransaction())
			{
				// ReSharper disable ExplicitCallerInfoArgument
				OnPropertyChanged("OperationStatus");
				OnPropertyChanged("StationStatus");
				// ReSharper restore ExplicitCallerInfoArgument
			}
		}

		private void OnlineOperationsInterceptor_OnlineOperationInterception(object sender, OnlineOperationInterceptorEventArgs e)
		{
			// Started and Finished interceptions form a Lock/Unlock pair for every online
			// operation of a registered station, not just for downloads.
			if (e.Kind == OnlineOperationInterceptionKind.Started)
			{
				OwnerDtmModule.RK512CommServer.Lock();
			}
			else if (e.Kind == OnlineOperationInterceptionKind.Finished)
			{
				OwnerDtmModule.RK512CommServer.Unlock();
			}

			if (e.OnlineOperation == SolsaTra.V1.Station.Fdt.Online.OnlineOperationType.Download)
			{
				// A successful download starts a FlexiLink network scan.
				if (e.Kind == OnlineOperationInterceptionKind.Finished && !e.Failed)
				{
					OwnerDtmModule.FlexiLinkNetwork.Scan();
				}
			}
		}

		private void HandleSingleStationScanFinished(FunctionCode functionid, string invokeid, bool success)
		{
			try
			{
				// Unsubscribes first, so the handler runs once for the request started by
				// IdentifyStation.
				OwnerDtmModule.RK512CommServer.OnFunctionCallFinished -= HandleSingleStationScanFinished;

				if (success)
				{
					// The tag can be null if no child has the identified letter yet.
					string systemTag = GetFlexiLinkStationSystemTag(_currentStationForScan);
					OnScanningStation(new FlexiLinkStationEventArgs(systemTag, _currentStationForScan));
				}

				CurrentStationScanFinished();
			}
			finally
			{
				// Releases the lock that IdentifyStation left held for the running request.
				OwnerDtmModule.RK512CommServer.Unlock();
			}
		}

		private void HandleNetworkScanFinished(FunctionCode functionid, string invokeid, bool success)
		{
			// The finished letter is removed from the queue and the scan state is reset, whether
			// or not the identify succeeded.
			UnregisterForScan(_currentStationForScan);
			CurrentStationScanFinished();

			FlexiLinkLetter station = GetNextStationForScan();
			if (station != FlexiLinkLetter.None)
			{
				StartIdentifySingleStation(station);
				// The request was refused, so the letter is marked current and the handler calls
				// itself with a failure. That removes the letter and tries the next one; the
				// recursion ends when the queue is empty.
				if (_channelState != FlexiLinkChannelState.ScanInProcess)
				{
					_currentStationForScan = station;
					HandleNetworkScanFinished(functionid, invokeid, false);
				}
			}
			else
			{
				try
				{
					// With the queue empty the whole scan ends: the handler is unsubscribed, the
					// stored invoke id is reported, and the channel takes the network's EFI
					// connection type as its mode.
					OwnerDtmModule.RK512CommServer.OnFunctionCallFinished -= HandleNetworkScanFinished;
					OwnerDtmModule.Events.OnInvokedFunctionFinished(_scanNetworkInvokeId, true);
					this.Mode = OwnerDtmModule.FlexiLinkNetwork.NetworkEfiConnectionType;
				}
				finally
				{
					// Releases the lock taken in ScanFlexiLinkNetwork, even when reporting or
					// setting Mode throws.
					OwnerDtmModule.RK512CommServer.Unlock();
				}
			}
		}

		#endregion

		#region IFlexiLinkOperations2 Members

		public FlexiLinkMode Mode
		{
			// Reading the mode is not free of side effects: GetMode rewrites the cached value.
			get { return GetMode(FlexiLinkLetter.None); }
			set
			{
				// Two is refused, so the mode can never be set to EFI 2 through this setter.
				if (value == FlexiLinkMode.Two)
				{
					throw new ArgumentException("EFI 2 is not allowed.", nameof(value));
				}

				using (BeginChangeTransaction())
				{
					_mode = value;

					foreach (FlexiLinkLetter l in SbusInfo.ValidLetters)
					{
						// Only registered stations are updated; free letters are skipped inside
						// UpdateStationFlexiLinkMode.
						UpdateStationFlexiLinkMode(l, value);
					}

					OnPropertyChanged("Mode");
				}
			}
		}

		public int FlexiLinkIdEfi1
		{
			get { return _flexiLinkIdEfi1; }
			private set
			{
				if (_flexiLinkIdEfi1 != value)
				{
					_flexiLinkIdEfi1 = value;

					// ReSharper disable ExplicitCallerInfoArgument
					OnPropertyChanged("FlexiLinkIdEfi1");
					// ReSharper restore ExplicitCallerInfoArgument
				}
			}
		}

		public int FlexiLinkIdEfi2
		{
			get { return _flexiLinkIdEfi2; }
			private set
			{
				if (_flexiLinkIdEfi2 != value)
				{
					_flexiLinkIdEfi2 = value;

					// ReSharper disable ExplicitCallerInfoArgument
					OnPropertyChanged("FlexiLinkIdEfi2");
					// ReSharper restore ExplicitCallerInfoArgument
				}
			}
		}

		public bool ShowWarningIfPIBitChanges
		{
			get { return _showWarningIfPIBitChanges; }
			set { _showWarningIfPIBitChanges = value; }
		}

		public bool IsNetworkAvailable
		{
			// Reads straight through to the owning DTM's FlexiLink network.
			get { return OwnerDtmModule.FlexiLinkNetwork.IsAvailable; }
		}

		public IStationStatus GetStationStatus(FlexiLinkLetter letter)
		{
			// Null when no registered station has the letter.
			return this.GetStationFdtInterface<IStationStatus>(letter);
		}

		public void OnFlexiLinkUIVisibleChanged(StationView flexiLinkView)
		{
			// The visibility change is forwarded only to letters that have an installed station.
			foreach (FlexiLinkLetter l in SbusInfo.ValidLetters)
			{
				IFlexiLinkStation station = this.GetStationFdtInterface<IFlexiLinkStation>(l);
				if (station != null)
				{
					station.OnFlexiLinkUIVisibleChanged(flexiLinkView);
				}
			}
		}

		public int? GetEfiAddress(FlexiLinkLetter letter)
		{
			IStationStatus status = GetStationStatus(letter);
			if (status != null)
			{
				// Null when the letter has no registered station.
				return status.EfiAddress;
			}

			return null;
		}

		#region Station registration

		public void RegisterStation(IStation station)
		{
			if (station == null)
			{
				throw new ArgumentNullException(nameof(station));
			}

			// Registering the same station twice is ignored, so event handlers are never attached
			// twice.
			if (_registeredStations.Contains(station))
			{
				return;
			}

			IStationStatus status = station.QueryFdtInterface<IStationStatus>();
			status.Changed += StationStatus_Changed;

			IOnlineOperationInterceptor interceptor = station.QueryFdtInterface<IOnlineOperationInterceptor>();
			interceptor.OnlineOperationInterception += OnlineOperationsInterceptor_OnlineOperationInterception;

			using (BeginChangeTransaction())
			using (status.BeginChangeTransaction())
			{
				// The station is added inside both transactions, and the images are rebound before
				// the ids are recomputed, so the new station's bits count in the ids.
				_registeredStations.Add(station);

				UpdateWrappedProcessImages();
				CalculateFlexiLinkIds();
			}
		}

		public void UnregisterStation(IStation station)
		{
			if (station == null)
			{
				throw new ArgumentNullException(nameof(station));
			}

			// Unregistering an unknown station is ignored.
			if (!_registeredStations.Contains(station))
			{
				return;
			}

			IStationStatus status = station.QueryFdtInterface<IStationStatus>();
			status.Changed -= StationStatus_Changed;

			IOnlineOperationInterceptor interceptor = station.QueryFdtInterface<IOnlineOperationInterceptor>();
			interceptor.OnlineOperationInterception -= OnlineOperationsInterceptor_OnlineOperationInterception;

			// After removal, the image for that letter no longer wraps any station.
			_registeredStations.Remove(station);

			UpdateWrappedProcessImages();
		}

		#endregion Station registration

		#region IFlexiLinkOperations interface and IFlexiLinkOperations2 interface

		/// <summary>
		/// Adds a new FlexiLink station.
		/// </summary>
		/// <param name="letter">The letter.</param>
		public void AddStation(FlexiLinkLetter letter)
		{
			// Under the standard frame this returns at once; there new stations arrive through the
			// topology add callbacks instead.
			if (OwnerDtmModule.IsRunningUnderStandardFrame)
			{
				return;
			}

			using (BeginChangeTransaction())
			{
				OwnerDtmModule.RK512CommServer.Lock();
				try
				{
					_addingStationLetter = letter;

					AddingNewStationEventArgs args = new AddingNewStationEventArgs(OwnerDtmModule.SystemTag, letter, ChannelPath);
					// AddingNewStation handlers are expected to create the child and set
					// StationStatus system tag in the arguments; InitStation and the configuration
					// UI then use that tag.
					OnAddingNewStation(args);

					InitStation(args.StationSystemTag, letter);
					OpenConfigurationUI(args.StationSystemTag);
				}
				finally
				{
					_addingStationLetter = FlexiLinkLetter.None;

					OwnerDtmModule.RK512CommServer.Unlock();
				}
			}
		}

		/// <summary>
		/// Deletes the FlexiLink station.
		/// </summary>
		/// <param name="letter">The letter.</param>
		public void DeleteStation(FlexiLinkLetter letter)
		{
			using (BeginChangeTransaction())
			{
				OwnerDtmModule.RK512CommServer.Lock();
				try
				{
					// Deleting a letter that no child has does nothing, not even recomputing ids.
					string systemTag = GetFlexiLinkStationSystemTag(letter);
					if (!string.IsNullOrEmpty(systemTag))
					{
						DeleteStation(systemTag);

						CalculateFlexiLinkIds();

						// ReSharper disable ExplicitCallerInfoArgument
						OnPropertyChanged("OperationStatus");
						// ReSharper restore ExplicitCallerInfoArgument
					}
				}
				finally
				{
					OwnerDtmModule.RK512CommServer.Unlock();
				}
			}
		}

		/// <summary>
		/// Edits the FlexiLink station.
		/// </summary>
		/// <param name="letter">The letter.</param>
		/// <param name="showPIView">Show the process image after the configuration dialog was closed.</param>
		public void EditStation(FlexiLinkLetter letter, bool showPIView)
		{
			string systemTag = GetFlexiLinkStationSystemTag(letter);
			if (!string.IsNullOrEmpty(systemTag))
			{
				// The process image view is requested only after the configuration request
				// returns.
				OpenConfigurationUI(systemTag);
				if (showPIView)
				{
					IFlexiLinkStation station = this.GetStationFdtInterface<IFlexiLinkStation>(letter);
					station.ShowProcessImageView();
				}
			}
			else
			{
				// A letter without a station is treated as an add; this too does nothing under the
				// standard frame.
				AddStation(letter);
			}
		}

		/// <summary>
		/// Identifies the FlexiLink station
		/// </summary>
		/// <param name="letter">The letter.</param>
		public void IdentifyStation(FlexiLinkLetter letter)
		{
			using (BeginChangeTransaction())
			{
				OwnerDtmModule.RK512CommServer.Lock();
				try
				{
					// Any station already on the letter is deleted before it is identified again.
					DeleteStation(letter);

					OwnerDtmModule.RK512CommServer.OnFunctionCallFinished += HandleSingleStationScanFinished;
					StartIdentifySingleStation(letter);
				}
				catch
				{
					OwnerDtmModule.RK512CommServer.OnFunctionCallFinished -= HandleSingleStationScanFinished;
					OwnerDtmModule.RK512CommServer.Unlock();
					throw;
				}

				// If the request was refused no completion will come, so the handler and the lock
				// are released here. Otherwise HandleSingleStationScanFinished releases both.
				if (_channelState != FlexiLinkChannelState.ScanInProcess)
				{
					OwnerDtmModule.RK512CommServer.OnFunctionCallFinished -= HandleSingleStationScanFinished;
					OwnerDtmModule.RK512CommServer.Unlock();
				}
			}
		}

		/// <summary>
		/// Connects the station.
		/// </summary>
		/// <param name="letter">The letter of the station</param>
		public void ConnectStation(FlexiLinkLetter letter)
		{
			// The lock is held while ConnectingStation handlers run; nothing is raised for a
			// letter without a station.
			OwnerDtmModule.RK512CommServer.Lock();
			try
			{
				string systemTag = GetFlexiLinkStationSystemTag(letter);
				if (!string.IsNullOrEmpty(systemTag))
				{
					FlexiLinkStationEventArgs e = new FlexiLinkStationEventArgs(systemTag, letter);
					OnConnectingStation(e);
				}
			}
			finally
			{
				OwnerDtmModule.RK512CommServer.Unlock();
			}
		}

		/// <summary>
		/// Checks if the passed station can be connected.
		/// </summary>
		/// <param name="letter">The letter.</param>
		/// <returns>
		/// True, if the station can be connected; otherwise false.
		/// </returns>
		public bool CanConnectStation(FlexiLinkLetter letter)
		{
			// A station can be connected only when the network allows the operation and one of its
			// connected devices has this letter.
			if (!OwnerDtmModule.FlexiLinkNetwork.CheckCanPerform(FlexiLinkOnlineOperation.ConnectStation))
			{
				return false;
			}

			foreach (IFlexiLinkDeviceInfo i in OwnerDtmModule.FlexiLinkNetwork.ConnectedFlexiLinkDevices)
			{
				if (i.AssignedLetter == letter)
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Disconnects the station.
		/// </summary>
		/// <param name="letter">The letter.</param>
		public void DisconnectStation(FlexiLinkLetter letter)
		{
			// Like ConnectStation, but raises DisconnectingStation.
			OwnerDtmModule.RK512CommServer.Lock();
			try
			{
				string systemTag = GetFlexiLinkStationSystemTag(letter);
				if (!string.IsNullOrEmpty(systemTag))
				{
					FlexiLinkStationEventArgs e = new FlexiLinkStationEventArgs(systemTag, letter);
					OnDisconnectingStation(e);
				}
			}
			finally
			{
				OwnerDtmModule.RK512CommServer.Unlock();
			}
		}

		public bool IsStationInstalled(FlexiLinkLetter letter)
		{
			// Same test as IsStationRegistered.
			return this.GetStationFdtInterface<IFlexiLinkStation>(letter) != null;
		}

		public string GetEfiAlignmentData(FlexiLinkLetter letter)
		{
			// None is refused. Any other letter without a station or without FDT parameters gives
			// an empty string.
			if (letter == FlexiLinkLetter.None)
			{
				throw new ArgumentException("Invalid id.", nameof(letter));
			}

			string systemTag = GetFlexiLinkStationSystemTag(letter);
			IStation station = GetStationBySystemTag(systemTag);
			if (station != null)
			{
				IStationFdtParameters parameter = station.QueryFdtInterface<IStationFdtParameters>();
				if (parameter != null)
				{
					return parameter.GetParameter(DtmAddress.Empty, FlexiLinkDeviceSpecificDataParameter);
				}
			}

			return string.Empty;
		}

		public IFlexiLinkProcessImage GetStationProcessImage(FlexiLinkLetter letter)
		{
			// Returns the delegating image, so callers keep one object per letter while the
			// station behind it changes.
			return GetStationProcessImageCore(letter);
		}

		public FlexiLinkOperationStatus GetOperationStatus(FlexiLinkLetter letter)
		{
			FlexiLinkOperationStatus result = new FlexiLinkOperationStatus();

			bool stationRegistered = IsStationRegistered(letter);
			IStationStatus status = GetStationStatus(letter);
			// A letter without a status counts as offline and editable. For example, outside the
			// standard frame with a free letter and the DTM offline, adding and identifying are
			// allowed, while delete, edit, connect and disconnect are not.
			OnlineState onlineState = status != null ? status.OnlineState : OnlineState.Offline;
			bool canEditConfiguration = status != null ? status.CanEditConfiguration : true;

			result.CanAddStation = !OwnerDtmModule.IsRunningUnderStandardFrame && !stationRegistered && canEditConfiguration;
			result.CanDeleteStation = stationRegistered && canEditConfiguration;
			result.CanIdentifyStation = !stationRegistered && DTMModule.CurrentState == FDT_STATE.FDT_OFFLINE;
			result.CanEditStation = !OwnerDtmModule.IsRunningUnderStandardFrame && stationRegistered;
			result.CanConnectStation = !OwnerDtmModule.IsRunningUnderStandardFrame && onlineState.IsOffline && stationRegistered;
			result.CanDisconnectStation = !OwnerDtmModule.IsRunningUnderStandardFrame && onlineState.IsHeadOrSystemOnline && stationRegistered;

			result.Letter = letter;

			return result;
		}

		#endregion

		#region Events

		public event EventHandler<AddingNewStationEventArgs> AddingNewStation;

		public event EventHandler<FlexiLinkStationEventArgs> ConnectingStation;

		public event EventHandler<FlexiLinkStationEventArgs> DisconnectingStation;

		public event EventHandler<FlexiLinkStationEventArgs> ScanningStation;

		/// <summary>
		/// Raised through the internal OnNetworkSettingsDownloaded.
		/// </summary>
		public event EventHandler NetworkSettingsDownloaded;

		public event EventHandler<NotifyPropertiesChanged> Changed;

		#endregion Events

		#region IFlexiLinkOperations3 Members

		public IGPProItemProvider GetStationGPProItemProvider(FlexiLinkLetter letter)
		{
			return GetStationFdtInterface<IGPProItemProvider>(letter);
		}

		public ITemporaryElementsProvider TemporaryElementsProvider
		{
			get { return _temporaryElementsProvider; }
		}

		#endregion

		#region Event wrapper methods

		internal void OnNetworkSettingsDownloaded(EventArgs args)
		{
			EventHelper.Fire(NetworkSettingsDownloaded, this, args);
		}

		public void OnChanged(NotifyPropertiesChanged args)
		{
			EventHelper.Fire(Changed, this, args);
		}

		private void OnPropertyChanged(string property)
		{
			// Notifications go through the shared transaction instead of firing Changed directly.
			_changeTransaction.OnPropertyChanged(property);
		}

		#endregion

		#endregion IFlexiLinkOperations2 Members

		#region ITransactionalNotifyPropertiesChanged Methods

		private IDisposable BeginChangeTransaction()
		{
			// Each call begins the same shared transaction and returns it, so a using block ends
			// it; nested calls in one method stack on this one object.
			_changeTransaction.BeginTransaction();

			return _changeTransaction;
		}

		#endregion ITransactionalNotifyPropertiesChanged Methods
	}
}
