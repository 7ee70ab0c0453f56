/*
 * Exposes one RK512 communication channel as a FlexiLink channel with four station slots
 * (letters), and tracks which child station DTMs are registered for which letter. Station
 * registration, topology add/remove callbacks and process image changes all feed
 * CalculateFlexiLinkIds, which folds the set bits of every slot's process image into two network
 * IDs and pushes them to each station. Scans and station operations take the comm server lock and
 * release it either in a finally block or later, in a function-call-finished handler. Property
 * notifications are batched through one shared change transaction, which every public mutator
 * opens around its work.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using CWBaseDefinitions;

using CyleNor;

using SolsaTra.V1.Dtm;
using SolsaTra.V1.Misc;
using SolsaTra.V1.PI;
using SolsaTra.V1.Implementations.Element;
using SolsaTra.V1.Implementations.Hardware;
using SolsaTra.V1.Implementations.Misc;
using SolsaTra.V1.Implementations.Station.FlexiLink;
using SolsaTra.V1.Station.Fdt;
using SolsaTra.V1.Station.FlexiLink;
using SolsaTra.V1_4_1.Station.FlexiLink;
using SolsaTra.V1_6_1.Station.FlexiLink;
using SolsaTra.V1.Station.Status;

using Jigfdt.Fdt100;

using Norvatec.CommDtm.RK512CommServer.FlexiLink;
using Norvatec.SyteVo.Misc.Utils;
using Norvatec.CommDtm.RK512CommServer.Common;
using Norvatec.RK512CommServer.Common;

using SolsaTra.V1.Element;

using SolsaTra.V1_4_0.Element;

namespace Norvatec.CommDtm.RK512CommDtm
{
  /// <summary>
  /// Holds per-channel FlexiLink state: mode, the two EFI IDs, the baud rate, the registered
  /// stations, the scan queue, and four delegating process images keyed by letter.
  /// </summary>
  [System.Runtime.InteropServices.ComVisible(false)]
  internal sealed class FlexiLinkChannel : RK512CommDtmChannel, IFlexiLinkOperations5, SolsaTra.V1_5_0.Station.FlexiLink.IFlexiLinkOperations4, SolsaTra.V1_4_1.Station.FlexiLink.IFlexiLinkOperations3, SolsaTra.V1_4_0.Station.FlexiLink.IFlexiLinkOperations2, IFlexiLinkOperations, ITransactionalNotifyPropertiesChanged, IFdtChannelSubTopology
  {
	#region Member variables
	/// <summary>
	/// Name of the station FDT parameter that GetEfiAlignmentData reads and returns unchanged.
	/// </summary>
	private const string FlexiLinkDeviceSpecificDataParameter = "FlexiLinkDeviceSpecificData";
	/// <summary>
	/// Function id passed to OpenActiveXRequest when a station's configuration UI is opened.
	/// </summary>
	private const Int32 ConfigurationFunctionId = 100;
	/// <summary>
	/// Last mode seen by GetMode or set through Mode. GetMode falls back to it when no station
	/// status is found.
	/// </summary>
	private FlexiLinkMode _mode = FlexiLinkMode.Efi1And2;
	private Int32 _flexiLinkIdEfi1;
	private Int32 _flexiLinkIdEfi2;
	/// <summary>
	/// Stations registered through RegisterStation. GetStationFdtInterface searches only this list,
	/// so a child node that is not registered here counts as not installed.
	/// </summary>
	private readonly List<IStation> _registeredStations = new List<IStation>();
	private EfiBaudrate _baudrate;
	/// <summary>
	/// ScanInProcess only between a successful ScanRequest in StartIdentifySingleStation and
	/// CurrentStationScanFinished. While it is set, new children take _currentStationForScan as
	/// their letter.
	/// </summary>
	private FlexiLinkChannelState _channelState;
	private FlexiLinkLetter _currentStationForScan;
	/// <summary>
	/// Invoke id of the running network scan. It is reported as finished once the scan queue is
	/// empty.
	/// </summary>
	private string _scanNetworkInvokeId;
	/// <summary>
	/// Letters still to scan, in network device order. The head is the station being scanned and is
	/// removed when its scan finishes.
	/// </summary>
	private readonly List<FlexiLinkLetter> _stationsForScan = new List<FlexiLinkLetter>();
	/// <summary>
	/// One delegating image per letter, created in the constructor. UpdateWrappedProcessImages
	/// repoints each one at the registered station's image, or at null.
	/// </summary>
	private readonly List<DelegatingFlexiLinkProcessImage> _flexiLinkPIs = new List<DelegatingFlexiLinkProcessImage>();
	private Boolean _showWarningIfPIBitChanges;
	private readonly NotifyPropertiesChangedTransaction _changeTransaction;
    /// <summary>
    /// Makes OnRelease unhook the event handlers only once, even when it is called again.
    /// </summary>
    private Boolean _released = false;
    /// <summary>
    /// Set only for the duration of AddStation, so that LetterForStation returns the requested
    /// letter instead of the first free one.
    /// </summary>
    private FlexiLinkLetter _addingStationLetter = FlexiLinkLetter.Unknown;
    /// <summary>
    /// True only while ValidateAddChild runs the station's InitStation. RegisterStation then skips
    /// adopting that station's baud rate into the channel.
    /// </summary>
    private Boolean _isManuallyAddingAStation;
    



    #endregion
    #region Constructor
    /// <summary>
    /// The transaction must exist before CalculateFlexiLinkIds opens one. The IDs are calculated
    /// before the images are created, so GetPIBytes sees no images at this point and returns an
    /// empty array.
    /// </summary>
    public FlexiLinkChannel(string channelName, CWBaseDTM dtmModule, CWBaseComm commModule, CWBaseBusinessObject businessObjectModule, params string[] commCategories)
		: base(channelName, RK512CommServerChannel.FlexiLink, dtmModule, commModule, businessObjectModule, commCategories)
	{
		_changeTransaction = new NotifyPropertiesChangedTransaction(this);
		CalculateFlexiLinkIds();
		CreateFlexiLinkPIs();
		DTMModule.Delegates.DelegateStateChanged += new DelegateStateChanged(OnStateChanged);
    }

    /// <summary>
    /// Creates exactly four delegating images, for letters A to D. Each one recalculates the IDs
    /// when it changes.
    /// </summary>
    private void CreateFlexiLinkPIs()
	{
		CreateFlexiLinkPI(FlexiLinkLetter.StationA);
		CreateFlexiLinkPI(FlexiLinkLetter.StationB);
		CreateFlexiLinkPI(FlexiLinkLetter.StationC);
		CreateFlexiLinkPI(FlexiLinkLetter.StationD);
	}

	private void CreateFlexiLinkPI(FlexiLinkLetter letter)
	{
		DelegatingFlexiLinkProcessImage flexiLinkPi = new DelegatingFlexiLinkProcessImage(letter);
		flexiLinkPi.Changed += new EventHandler<FlexiLinkPIChangedEventArgs>(FlexiLinkProcessImage_Changed);
		_flexiLinkPIs.Add(flexiLinkPi);
	}

	#endregion
	#region Public methods

	/// <summary>
	/// Detaches from the process images and from the DTM state event, then clears the image list. A
	/// later GetStationProcessImage therefore returns null. The base release runs on every call.
	/// </summary>
	protected override void OnRelease()
	{
		if (_released == false)
		{
			_released = true;
			foreach (DelegatingFlexiLinkProcessImage flexiLinkPI in _flexiLinkPIs)
			{
				flexiLinkPI.Changed -= new EventHandler<FlexiLinkPIChangedEventArgs>(FlexiLinkProcessImage_Changed);
			}

			_flexiLinkPIs.Clear();
			DTMModule.Delegates.DelegateStateChanged -= new DelegateStateChanged(OnStateChanged);
		}
		base.OnRelease();
    }

	/// <summary>
	/// During a scan, the new child takes the scanned letter. Under the standard frame, it keeps
	/// the letter stored in its own status, and the add is refused when that letter is Unknown. In
	/// any other case, only the base handling applies and the method returns true.
	/// </summary>
	protected override bool HandleIFdtChannelSubTopology_OnAddChild(string childsystemTag)
	{
		if (!base.HandleIFdtChannelSubTopology_OnAddChild(childsystemTag))
			return false;

		Tracer.TraceIn();
		if (_channelState == FlexiLinkChannelState.ScanInProcess)
		{
			InitStation(childsystemTag, _currentStationForScan);
		}
		else if (OwnerDtmModule.IsRunningUnderStandardFrame)
		{
			FlexiLinkLetter letter = GetStationLetter(childsystemTag);
			if (letter == FlexiLinkLetter.Unknown)
				return false;

			// Holds the comm server lock while the station is initialised, and batches the two
			// status notifications into one transaction.
			using (BeginChangeTransaction())
			{
				OwnerDtmModule.RK512CommServer.Lock();
				try
				{
					InitStation(childsystemTag, letter);
					OnPropertyChanged("OperationStatus");
					OnPropertyChanged("StationStatus");
				}
				finally
				{
					OwnerDtmModule.RK512CommServer.Unlock();
				}
			}
		}
		Tracer.TraceOut();
		return true;
	}

	/// <summary>
	/// Recalculates the IDs from the stations that are still registered and always reports success.
	/// </summary>
	protected override bool HandleIFdtChannelSubTopology_OnRemoveChild(string childsystemTag)
	{
		Boolean res = false;
		Tracer.TraceIn();
		using (BeginChangeTransaction())
		{
			CalculateFlexiLinkIds();
			OnPropertyChanged("OperationStatus");
			OnPropertyChanged("StationStatus");
		}
		res = true;
		Tracer.TraceOut();
		return res;
	}

	#endregion
	#region Event handlers
	/// <summary>
	/// Under the standard frame, refuses a child once every valid letter is taken. Otherwise the
	/// station DTM is given a letter through InitStation before the base check runs.
	/// </summary>
	bool IFdtChannelSubTopology.ValidateAddChild(string childsystemTag)
	{
		if (OwnerDtmModule.IsRunningUnderStandardFrame && _registeredStations.Count >= SbusInfo.ValidLetterCount)
		{
			return false;
		}

        IHeadDtm stationDtm = OwnerDtmModule.Topology.GetDtmForSystemTag(childsystemTag) as IHeadDtm;
        // The finally block clears the flag and releases the DTM even when no head DTM was found
        // or InitStation throws.
        try
        {
			if (stationDtm != null)
			{
			  _isManuallyAddingAStation = true;
              stationDtm.InitStation(OwnerDtmModule.ScanXmlParameter, LetterForStation, this);
			}
        }
		finally
		{
			_isManuallyAddingAStation = false;
			OwnerDtmModule.Topology.ReleaseDtmForSystemTag(childsystemTag);
        }
        return base.ValidateAddChild(childsystemTag);
	}

	/// <summary>
	/// Priority order: the letter being scanned, then the letter AddStation is adding, then the
	/// first letter with no child node.
	/// </summary>
	private	FlexiLinkLetter LetterForStation
	{
		get
		{
			if (_channelState == FlexiLinkChannelState.ScanInProcess)
            {
				return _currentStationForScan;
            } 
			if (_addingStationLetter != FlexiLinkLetter.Unknown)
			{
				return _addingStationLetter;
            }
            return GetFirstEmptyLetter();
		}
	}

    protected override bool HandleIFdtChannelSubTopology_ValidateRemoveChild(string childsystemTag)
	{
		Boolean res = false;
		Tracer.TraceIn();
		res = true;
		Tracer.TraceOut();
		return res;
	}


	/// <summary>
	/// Example: if slots A and B have children and C has none, this returns C. If every slot is
	/// taken, it returns Unknown.
	/// </summary>
	private FlexiLinkLetter GetFirstEmptyLetter()
	{
		foreach (FlexiLinkLetter letter in SbusInfo.ValidLetters)
		{
			String systemTag = GetFlexiLinkStationSystemTag(letter);
			if (String.IsNullOrEmpty(systemTag))
			{
				return letter;
			}
		}
		return FlexiLinkLetter.Unknown;
	}

	/// <summary>
	/// Maps a letter to a child system tag by asking each child station for its letter. It returns
	/// null when the channel has no children or none matches, and it never matches Unknown.
	/// </summary>
	internal String GetFlexiLinkStationSystemTag(FlexiLinkLetter letter)
	{
		String[] childNodes = OwnerDtmModule.GetChildNodes(ChannelName);
		if (childNodes == null)
		{
			return null;
		}

		foreach (String childNode in childNodes)
		{
			FlexiLinkLetter letterFromNode = GetStationLetter(childNode);
			if (letter == letterFromNode && letterFromNode != FlexiLinkLetter.Unknown)
			{
				return childNode;
			}
		}
		return null;
	}

	/// <summary>
	/// Returns Unknown when the tag has no head DTM or the station has no status interface.
	/// </summary>
	private FlexiLinkLetter GetStationLetter(String systemTag)
	{
		IStation station = GetStationBySystemTag(systemTag);
		if (station == null)
		{
			return FlexiLinkLetter.Unknown;
		}
		IStationStatus statusInterface = station.QueryFdtInterface<IStationStatus>();
		if (statusInterface == null)
		{
			return FlexiLinkLetter.Unknown;
		}
		return statusInterface.Letter;
	}

	/// <summary>
	/// Acquires the DTM only to read its station and releases it in finally. This happens whether
	/// or not it is a head DTM, and also on exceptions.
	/// </summary>
	private IStation GetStationBySystemTag(String systemTag)
	{
		if (!String.IsNullOrEmpty(systemTag))
		{
		  try
		  {
            IDtm stationDtm = OwnerDtmModule.Topology.GetDtmForSystemTag(systemTag);
            IHeadDtm headDtm = stationDtm as IHeadDtm;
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
	/// Finds the child node whose station is the same object as the one passed in. It returns null
	/// for a null station or when there are no children.
	/// </summary>
	private String GetStationSystemTag(IStation station)
	{
		if (station == null)
		{
			return null;
		}

		String[] childNodes = OwnerDtmModule.GetChildNodes(ChannelName);
		if (childNodes == null)
		{
			return null;
		}

		foreach (String childNode in childNodes)
		{
			if (GetStationBySystemTag(childNode) == station)
			{
				return childNode;
			}
		}
		return null;
	}

	private Boolean IsStationRegistered(FlexiLinkLetter letter)
	{
		return GetStationFdtInterface<IFlexiLinkStation>(letter) != null;
	}

    /// <summary>
    /// Returns the interface of the first registered station whose status letter equals the given
    /// letter. It returns default(T) when there is none, which is null for interface types.
    /// </summary>
    public T GetStationFdtInterface<T>(FlexiLinkLetter letter)
    {
       foreach (IStation station in _registeredStations)
       {
		  IStationStatus statusInterface = station.QueryFdtInterface<IStationStatus>();
        
		  if (statusInterface.Letter == letter)
          {
			return station.QueryFdtInterface<T>();
          }
       }

       return default(T);
    }

	private void DeleteStation(String systemTag)
	{
		if (!String.IsNullOrEmpty(systemTag))
		{
            OwnerDtmModule.DeleteChild(systemTag, ChannelName);
		}
	}

	/// <summary>
	/// Throws when the tag does not resolve to a station. The channel and station transactions are
	/// nested so that both sides batch their notifications.
	/// </summary>
	private void InitStation(String childSystemTag, FlexiLinkLetter letter)
	{
		IStation station = GetStationBySystemTag(childSystemTag);
		if (station == null)
		{
			throw new InvalidOperationException("No station found for the passed system tag.");
		}

		IStationStatus status = station.QueryFdtInterface<IStationStatus>();

		FlexiLinkMode mode;
		using (BeginChangeTransaction())
		{
			using (status.BeginChangeTransaction())
			{
				// The IDs are recalculated first, so the station's IDs reflect the current set of
				// process images before its mode and baud rate are set.
				CalculateFlexiLinkIds();

				// station needs to be aware of the channel mode
				mode = GetMode(letter);
				// Mode is read while excluding this letter, so the new station takes the mode of
				// the other stations instead of its own.
				UpdateStationFlexiLinkMode(letter, mode);
				UpdateStationEfiBaudrate(letter, Baudrate);
				OnPropertyChanged("OperationStatus");
			}
		}
	}

	/// <summary>
	/// Any error message returned through errorMsg is discarded.
	/// </summary>
	private void OpenConfigurationUI(String stationSystemTag)
	{
		String errorMsg = String.Empty;
		OwnerDtmModule.ActiveX.OpenActiveXRequest(stationSystemTag, ConfigurationFunctionId, ref errorMsg);
	}

	private void UpdateStationFlexiLinkMode(FlexiLinkLetter letter, FlexiLinkMode mode)
	{
		IStationStatus statusInterface = GetStationStatus(letter);
		if (statusInterface != null)
		{
			statusInterface.FlexiLinkMode = mode;
		}
	}

	/// <summary>
	/// Each other station found overwrites _mode, so the last letter in ValidLetters order that has
	/// a status wins. With no stations, the previous _mode is kept. Nothing is replaced by
	/// Efi1And2. The getter Mode reads through here and so also updates _mode.
	/// </summary>
	private FlexiLinkMode GetMode(FlexiLinkLetter letterToExclude)
	{
		foreach (FlexiLinkLetter letter in SbusInfo.ValidLetters)
		{
			if (letter != letterToExclude)
			{
				IStationStatus statusInterface = GetStationStatus(letter);
				if (statusInterface != null)
				{
					_mode = statusInterface.FlexiLinkMode;
                }
            }
        }
		if (_mode == FlexiLinkMode.Nothing) 
		{
			_mode = FlexiLinkMode.Efi1And2;
		}
		return _mode;
	}


    /// <summary>
    /// Subscribers are expected to set StationSystemTag on the args. AddStation then initialises
    /// and opens the station with that tag.
    /// </summary>
    private  void OnAddingNewStation(AddingNewStationEventArgs args)
    {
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


	/// <summary>
	/// Only stations that expose both a status and process image events receive the new IDs. Each
	/// update sits inside both of their transactions.
	/// </summary>
	private void CalculateFlexiLinkIds()
	{
		using (BeginChangeTransaction())
		{
			// calculate flexi link ids. it is necessary to update the whole effective part
			// of the flexi link pi instead of just the port specific part, because other stations
			// may be using this port as well.
			byte[] flexiLinkPIBytes = GetPIBytes(Mode);
			FlexiLinkIdEfi1 = FlexiLinkExtensions.CalculateFlexiLinkId(FlexiLinkMode.Efi1, flexiLinkPIBytes);
			FlexiLinkIdEfi2 = FlexiLinkExtensions.CalculateFlexiLinkId(FlexiLinkMode.Efi2, flexiLinkPIBytes);
			foreach (FlexiLinkLetter letter in SbusInfo.ValidLetters)
			{
				IStationStatus stationStatusInterface = GetStationStatus(letter);
				if (stationStatusInterface != null)
				{
					IProcessImageEvents piEvents = GetStationFdtInterface<IProcessImageEvents>(letter);
					if (piEvents != null)
					{
						using (piEvents.BeginChangeTransaction())
							using (stationStatusInterface.BeginChangeTransaction())
							{
								stationStatusInterface.FlexiLinkIdEfi1 = FlexiLinkIdEfi1;
								stationStatusInterface.FlexiLinkIdEfi2 = FlexiLinkIdEfi2;
							}
					}
				}
			}
		}
	}

	/// <summary>
	/// Builds one half-size byte block for each letter that has an image, setting a bit for every
	/// active bit of the given mode. Example: a bit with ByteOffset = half + 1 and BitOffset 3 ORs
	/// 0x08 into byte 1 of its block. Blocks follow ValidLetters order.
	/// </summary>
	private byte[] GetPIBytes(FlexiLinkMode mode)
	{
		List<byte> piBytesList = new List<byte>();
		foreach (FlexiLinkLetter letter in SbusInfo.ValidLetters)
		{
			IFlexiLinkProcessImage processImage = GetStationProcessImage(letter);
			if (processImage != null)
			{
				byte[] valBytes = new byte[FlexiLinkPI.PIByteCount / 2];
				// port specific part only
				IList<Bit> bits = processImage.GetBits(mode);
				foreach (Bit bit in bits)
				{
					bool bitState = processImage.GetBitState(bit);
					if (bitState)
					{
						// get the offset inside the port data array
						int byteOffset = bit.ByteOffset % (FlexiLinkPI.PIByteCount / 2);
						byte valByte = valBytes[byteOffset];
						valByte |= (byte)(1 << bit.BitOffset);
						valBytes[byteOffset] = valByte;
					}
				}
				piBytesList.AddRange(valBytes);
			}
		}

		return piBytesList.ToArray();
	}

	/// <summary>
	/// All the station process image transactions are opened before any wrapped image changes, so
	/// their notifications are held until every slot has been repointed. Disposing the collection
	/// ends them.
	/// </summary>
	private void UpdateWrappedProcessImages()
	{
		using (BeginChangeTransaction())
		{
			using (DisposableCollection<IDisposable> changeTransactions = new DisposableCollection<IDisposable>())
			{
				foreach (IStation station in _registeredStations)
				{
					IProcessImageEvents piEvents = station.QueryFdtInterface<IProcessImageEvents>();
					if (piEvents != null)
						changeTransactions.Add(piEvents.BeginChangeTransaction());
				}

				foreach (DelegatingFlexiLinkProcessImage flexiLinkPI in _flexiLinkPIs)
				{
					IFlexiLinkStation flexiLinkStation = GetStationFdtInterface<IFlexiLinkStation>(flexiLinkPI.Letter);
					if (flexiLinkStation == null)
					{
						flexiLinkPI.WrappedProcessImage = null;
					}
					else
					{
						flexiLinkPI.WrappedProcessImage = flexiLinkStation.ProcessImage;
					}
				}
			}
		}
	}

	/// <summary>
	/// Returns the channel to idle. New children then stop taking the scanned letter.
	/// </summary>
	private void CurrentStationScanFinished()
	{
		_currentStationForScan = FlexiLinkLetter.Unknown;
		_channelState = FlexiLinkChannelState.None;
	}

	/// <summary>
	/// The EFI address is the default for the letter. On success, the result arrives later through
	/// the comm server's OnFunctionCallFinished.
	/// </summary>
	private void StartIdentifySingleStation(FlexiLinkLetter letter, OnFunctionCallFinishedDelegate finished)
	{
		Int32 efiAddress = SbusInfo.GetDefaultEfiAddress(letter);
		if (letter != FlexiLinkLetter.Unknown && OwnerDtmModule.RK512CommServer.ScanRequest(ChannelType, ChannelName, efiAddress, FunctionCode.Undefined, String.Empty))
		{
			_currentStationForScan = letter;
			_channelState = FlexiLinkChannelState.ScanInProcess;
		}
		else
		{
			// A scan that cannot start (no station to identify, or refused) ends at once, so the
			// invoke finishes and the lock is released instead of waiting for an answer that never comes.
			_currentStationForScan = letter;
			finished(FunctionCode.Undefined, String.Empty, false);
		}
	}

	#endregion

	/// <summary>
	/// When a scan is not allowed, the invoke is reported finished at once and no lock is taken.
	/// Otherwise the lock taken here stays held across all station scans and is released in
	/// HandleNetworkScanFinished.
	/// </summary>
	private void ScanFlexiLinkNetwork(string invokeId)
	{
      if (!OwnerDtmModule.FlexiLinkNetwork.CheckCanPerform(FlexiLinkOnlineOperation.Scan))
      {
        OwnerDtmModule.Events.OnInvokedFunctionFinished(invokeId, true);

        if (OwnerDtmModule.IsRunningUnderStandardFrame)
          OpenFlexiLinkOverview();

		return;
      }
      OwnerDtmModule.RK512CommServer.Lock();
      try
      {
        _scanNetworkInvokeId = invokeId;

        //retrieving stations to scan. the scan order is specified by the user
        //prog. configuration. the scanning sequence is done via delegates
        IList<FlexiLinkLetter> flexiLinkStations = new List<FlexiLinkLetter>();
        foreach (IFlexiLinkDeviceInfo deviceInfo in OwnerDtmModule.FlexiLinkNetwork.Devices)
        {
          flexiLinkStations.Add(deviceInfo.AssignedLetter);
        }

        // Example: devices assigned A and C give the queue [A, C]. With no devices, the queue is
        // empty. StartIdentifySingleStation(Unknown) then calls the handler directly, and that
        // handler finishes the invoke and unlocks.
        RegisterForScan(flexiLinkStations);

        // Subscribing before the first start matters, because the first answer would otherwise be
        // missed.
        OwnerDtmModule.RK512CommServer.OnFunctionCallFinished += new OnFunctionCallFinishedDelegate(HandleNetworkScanFinished);
        StartIdentifySingleStation(GetNextStationForScan(), HandleNetworkScanFinished);
      }
      catch
      {
        // On a failure before a scan has started, the handler is detached and the lock is
        // released, then the exception is passed on.
        OwnerDtmModule.RK512CommServer.OnFunctionCallFinished -= new OnFunctionCallFinishedDelegate(HandleNetworkScanFinished);
        OwnerDtmModule.RK512CommServer.Unlock();
        throw;
      }
    }

	/// <summary>
	/// Opens function 300 only when that function entry exists and is enabled. Any error message is
	/// discarded.
	/// </summary>
	private void OpenFlexiLinkOverview()
	{
      String errorMessage = String.Empty;

      FunctionInfo.FunctionEntry flexiLinkUI = OwnerDtmModule.Functions.GetFunctionEntry(300);
	    if (flexiLinkUI != null && flexiLinkUI.Status == STATUS.ENABLED)
	    {
	      OwnerDtmModule.ActiveX.OpenActiveXRequest(300, ref errorMessage);
	    }
	  }

  /// <summary>
  /// Peeks at the queue head without removing it. The finished handler removes it.
  /// </summary>
  private FlexiLinkLetter GetNextStationForScan()
    {
      if (_stationsForScan.Count > 0)
      {
        return _stationsForScan[0];
      }
      else
      {
        return FlexiLinkLetter.Unknown;
      }
    }

    private void RegisterForScan(IEnumerable<FlexiLinkLetter> flexiLinkStations)
    {
      _stationsForScan.AddRange(flexiLinkStations);
    }

    /// <summary>
    /// List.Remove drops only the first occurrence. A letter queued twice is therefore scanned
    /// twice.
    /// </summary>
    private void UnregisterForScan(FlexiLinkLetter flexiLinkStation)
    {
      _stationsForScan.Remove(flexiLinkStation);
    }

	private DelegatingFlexiLinkProcessImage GetStationProcessImageCore(FlexiLinkLetter letter)
	{
		foreach (DelegatingFlexiLinkProcessImage flexiLinkPI in _flexiLinkPIs)
		{
			if (flexiLinkPI.Letter == letter)
			{
				return flexiLinkPI;
			}
		}
		return null;
	}

	/// <summary>
	/// Only the network scan request is offered, and only when a network exists and reports
	/// scanning as enabled.
	/// </summary>
	public override bool CanExecuteFunction(FunctionCode function)
	{
      return function == FunctionCode.ScanFlexiLinkNetworkRequest && OwnerDtmModule.FlexiLinkNetwork != null && OwnerDtmModule.FlexiLinkNetwork.CheckEnabled(FlexiLinkOnlineOperation.Scan);
    }

	/// <summary>
	/// Returns true as soon as the scan starts. Completion is reported later through
	/// OnInvokedFunctionFinished with the same invoke id.
	/// </summary>
	public override bool ExecuteFunction(FunctionCode function, String invokeId)
	{
		switch (function)
		{
			case FunctionCode.ScanFlexiLinkNetworkRequest:

				ScanFlexiLinkNetwork(invokeId);
				return true;
			default:
				return false;
		}
    }

    private void FlexiLinkProcessImage_Changed(object sender, EventArgs e)
    {
      CalculateFlexiLinkIds();
    }

    /// <summary>
    /// A letter change moves the station to another slot, so the wrapped images are rebuilt. A baud
    /// rate change is adopted into the channel and then spread to the other stations.
    /// </summary>
    private void StationStatus_Changed(object sender, NotifyPropertiesChanged e)
    {
		if (e.IsPropertyChanged("Letter"))
		{
			UpdateWrappedProcessImages();
		}
		if (e.IsPropertyChanged("Baudrate"))
		{
			UpdateProjectEfiBaudrate();
        }

		OnPropertyChanged("StationStatus");
    }

	private void OnStateChanged(FDT_STATE oldState, FDT_STATE newState)
	{
		using (BeginChangeTransaction())
		{
			OnPropertyChanged("OperationStatus");
			OnPropertyChanged("StationStatus");
		}
	}

	/// <summary>
	/// Station online operations hold the comm server lock from Starting to Ended. After an upload
	/// ends without failure, the network is scanned.
	/// </summary>
	private void OnlineOperationsInterceptor_OnlineOperationInterception(object sender, SolsaTra.V1.Station.Online.OnlineOperationInterceptorEventArgs e)
	{
      if (e.Kind == SolsaTra.V1.Station.Online.OnlineOperationInterceptionKind.Starting)
      {
        OwnerDtmModule.RK512CommServer.Lock();
      }
      else if (e.Kind == SolsaTra.V1.Station.Online.OnlineOperationInterceptionKind.Ended)
      {
        OwnerDtmModule.RK512CommServer.Unlock();
      }

      if (e.OnlineOperation == SolsaTra.V1.Station.Fdt.Online.OnlineOperationType.Upload && e.Kind == SolsaTra.V1.Station.Online.OnlineOperationInterceptionKind.Ended && e.Failed == false)
      {
        // upload of the flexi link network was successful
        OwnerDtmModule.FlexiLinkNetwork.Scan();
      }
	}

	/// <summary>
	/// Detaches itself, so it runs for one identify only. It raises ScanningStation only on
	/// success, and the tag may be null if no child carries the letter. It always releases the lock
	/// that IdentifyStation took.
	/// </summary>
	private void HandleSingleStationScanFinished(FunctionCode functionid, string invokeid, bool success)
	{
      try
      {
        OwnerDtmModule.RK512CommServer.OnFunctionCallFinished -= new OnFunctionCallFinishedDelegate(HandleSingleStationScanFinished);

        if (success)
        {
          String systemTag = GetFlexiLinkStationSystemTag(_currentStationForScan);
          OnScanningStation(new FlexiLinkStationEventArgs(systemTag, _currentStationForScan));
        }

        CurrentStationScanFinished();
      }
		finally
		{
		  OwnerDtmModule.RK512CommServer.Unlock();
		}
	}

	/// <summary>
	/// The success flag is not checked, so a failed station scan still moves on to the next letter.
	/// The lock is released only after the last letter.
	/// </summary>
	private void HandleNetworkScanFinished(FunctionCode functionid, string invokeid, bool success)
	{
		UnregisterForScan(_currentStationForScan);
    
        CurrentStationScanFinished();
        FlexiLinkLetter nxtLetter = GetNextStationForScan();
        if (nxtLetter != FlexiLinkLetter.Unknown)
        {
          StartIdentifySingleStation(nxtLetter, HandleNetworkScanFinished);
        }
        else
        {
		  try
		  {
            OwnerDtmModule.RK512CommServer.OnFunctionCallFinished -= new OnFunctionCallFinishedDelegate(HandleNetworkScanFinished);
            OwnerDtmModule.Events.OnInvokedFunctionFinished(_scanNetworkInvokeId, true);
            // The finally block releases the lock even if this assignment throws, which happens
            // because the Mode setter rejects Efi2.
            Mode = OwnerDtmModule.FlexiLinkNetwork.NetworkEfiConnectionType;
		  }
		  finally
		  {
            OwnerDtmModule.RK512CommServer.Unlock();
		  }
		}
	}


	#region IFlexiLinkOperations Members

	/// <summary>
	/// Reading runs GetMode across all letters and updates _mode. Setting pushes the value to every
	/// station status and rejects Efi2.
	/// </summary>
	public FlexiLinkMode Mode
	{
		get
		{
			return GetMode(FlexiLinkLetter.Unknown);
		}
		set
		{
			if (value == FlexiLinkMode.Efi2)
			{
				throw new ArgumentException("EFI 2 is not allowed.", "value");
			}
			using (BeginChangeTransaction())
			{
				_mode = value;
				foreach (FlexiLinkLetter letter in SbusInfo.ValidLetters)
				{
					UpdateStationFlexiLinkMode(letter, value);
				}
				OnPropertyChanged("Mode");
			}
		}
	}

	/// <summary>
	/// The private setter raises FlexiLinkIdEfi1 only when the value actually changes. The same
	/// applies to FlexiLinkIdEfi2.
	/// </summary>
	public Int32 FlexiLinkIdEfi1
	{
		get
		{
			return _flexiLinkIdEfi1;
		}
		private set
		{
			if (_flexiLinkIdEfi1 != value)
			{
				_flexiLinkIdEfi1 = value;
				OnPropertyChanged("FlexiLinkIdEfi1");
			}
		}
	}

	public Int32 FlexiLinkIdEfi2
	{
		get
		{
			return _flexiLinkIdEfi2;
		}
		private set
		{
			if (_flexiLinkIdEfi2 != value)
			{
				_flexiLinkIdEfi2 = value;
				OnPropertyChanged("FlexiLinkIdEfi2");
			}
		}
	}

	public Boolean ShowWarningIfPIBitChanges
	{
		get
		{
			return _showWarningIfPIBitChanges;
		}
		set
		{
			_showWarningIfPIBitChanges = value;
		}
	}

	public Boolean IsNetworkAvailable
	{
	  get { return OwnerDtmModule.FlexiLinkNetwork.IsAvailable; }
	}

	public IStationStatus GetStationStatus(FlexiLinkLetter letter)
	{
		return GetStationFdtInterface<IStationStatus>(letter);
	}

    public void OnFlexiLinkUIVisibleChanged(SolsaTra.V1.Station.UI.StationView flexiLinkView)
    {
      foreach (FlexiLinkLetter letter in SbusInfo.ValidLetters)
      {
        IFlexiLinkStation fllinkStation = GetStationFdtInterface<IFlexiLinkStation>(letter);
        if (fllinkStation != null)
        {
          fllinkStation.OnFlexiLinkUIVisibleChanged(flexiLinkView);
        }
      }
    }

    /// <summary>
    /// Returns null when no registered station holds the letter.
    /// </summary>
    public Int32? GetEfiAddress(FlexiLinkLetter letter)
	{
		IStationStatus stationStatus = GetStationStatus(letter);
		if (stationStatus != null)
		{
			return stationStatus.EfiAddress;
		}
		return null;
	}

	/// <summary>
	/// Duplicates are ignored, so the handlers are attached only once per station. The station is
	/// added to the list before UpdateWrappedProcessImages, because that method reads the list.
	/// </summary>
	public void RegisterStation(IStation station)
	{
		if (station == null)
		{
			throw new ArgumentNullException("station");
		}
		if (_registeredStations.Contains(station))
		{
			return;
		}

		IStationStatus statusInterface = station.QueryFdtInterface<IStationStatus>();
		statusInterface.Changed += new EventHandler<NotifyPropertiesChanged>(StationStatus_Changed);
		SolsaTra.V1.Station.Online.IOnlineOperationInterceptor onlineOperationInterceptor = station.QueryFdtInterface<SolsaTra.V1.Station.Online.IOnlineOperationInterceptor>();
		onlineOperationInterceptor.OnlineOperationInterception += new EventHandler<SolsaTra.V1.Station.Online.OnlineOperationInterceptorEventArgs>(OnlineOperationsInterceptor_OnlineOperationInterception);
		
		using (BeginChangeTransaction())
			using (statusInterface.BeginChangeTransaction())
			{
				_registeredStations.Add(station);
				UpdateWrappedProcessImages();
				CalculateFlexiLinkIds();
				if (!_isManuallyAddingAStation)
				{
				  // A station registered outside ValidateAddChild hands its baud rate to the
				  // channel.
				  UpdateProjectEfiBaudrate();
				}
			}
	}

	/// <summary>
	/// Mirrors RegisterStation without recalculating the IDs. OnRemoveChild recalculates them when
	/// the child is removed from the topology.
	/// </summary>
	public void UnregisterStation(IStation station)
	{
		if (station == null)
		{
			throw new ArgumentNullException("station");
		}
		if (!_registeredStations.Contains(station))
		{
			return;
		}

		IStationStatus statusInterface = station.QueryFdtInterface<IStationStatus>();
		statusInterface.Changed -= new EventHandler<NotifyPropertiesChanged>(StationStatus_Changed);
		SolsaTra.V1.Station.Online.IOnlineOperationInterceptor onlineOperationInterceptor = station.QueryFdtInterface<SolsaTra.V1.Station.Online.IOnlineOperationInterceptor>();
		onlineOperationInterceptor.OnlineOperationInterception -= new EventHandler<SolsaTra.V1.Station.Online.OnlineOperationInterceptorEventArgs>(OnlineOperationsInterceptor_OnlineOperationInterception);
	
		_registeredStations.Remove(station);
		UpdateWrappedProcessImages();
	}

	/// <summary>
	/// Does nothing under the standard frame. InitStation throws if no AddingNewStation subscriber
	/// supplies a tag that resolves to a station. The finally block still clears the letter and
	/// unlocks.
	/// </summary>
	public void AddStation(FlexiLinkLetter letter)
	{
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
				AddingNewStationEventArgs eventArgs = new AddingNewStationEventArgs(OwnerDtmModule.SystemTag, letter, ChannelPath);
				OnAddingNewStation(eventArgs);
				InitStation(eventArgs.StationSystemTag, letter);
				OpenConfigurationUI(eventArgs.StationSystemTag);
				OnAddedNewStation(letter);
			}
			finally
			{
			  _addingStationLetter = FlexiLinkLetter.Unknown;
              OwnerDtmModule.RK512CommServer.Unlock();
			}
		}
	}

	/// <summary>
	/// Does nothing when no child holds the letter. Otherwise it deletes the child, recalculates
	/// the IDs from the remaining stations and raises DeletedStation.
	/// </summary>
	public void DeleteStation(FlexiLinkLetter letter)
	{
		using (BeginChangeTransaction())
		{
			OwnerDtmModule.RK512CommServer.Lock();
			try
			{
				String systemTag = GetFlexiLinkStationSystemTag(letter);
                if (!String.IsNullOrEmpty(systemTag))
                {
                    DeleteStation(systemTag);
                    CalculateFlexiLinkIds();
                    OnDeletedStation(letter);
                    OnPropertyChanged("OperationStatus");
                }
			}
			finally
			{
				OwnerDtmModule.RK512CommServer.Unlock();
			}
		}
	}

	/// <summary>
	/// Edits an existing station, or adds one when the slot is empty. The process image view uses
	/// the registered station interface for the letter.
	/// </summary>
	public void EditStation(FlexiLinkLetter letter, Boolean showPIView)
	{
		String systemTag = GetFlexiLinkStationSystemTag(letter);
		if (!String.IsNullOrEmpty(systemTag))
		{
			OpenConfigurationUI(systemTag);
            if (showPIView)
            {
              GetStationFdtInterface<IFlexiLinkStation>(letter).ShowProcessImageView();
            }
		}
        else
        {
            AddStation(letter);
		}
	}

  	/// <summary>
  	/// Any existing station in the slot is deleted first. The lock stays held until
  	/// HandleSingleStationScanFinished runs; if the scan cannot start, that handler is called
  	/// directly.
  	/// </summary>
  	public void IdentifyStation(FlexiLinkLetter letter)
	{
		using (BeginChangeTransaction())
		{
			OwnerDtmModule.RK512CommServer.Lock();
			try
			{
				DeleteStation(letter);
				OwnerDtmModule.RK512CommServer.OnFunctionCallFinished += new OnFunctionCallFinishedDelegate(HandleSingleStationScanFinished);
				StartIdentifySingleStation(letter, HandleSingleStationScanFinished);
			}
			catch
			{
				OwnerDtmModule.RK512CommServer.OnFunctionCallFinished -= new OnFunctionCallFinishedDelegate(HandleSingleStationScanFinished);
				OwnerDtmModule.RK512CommServer.Unlock();
				throw;
			}
		}
	}

	/// <summary>
	/// Raises ConnectingStation under the lock only when a child holds the letter.
	/// </summary>
	public void ConnectStation(FlexiLinkLetter letter)
	{
		OwnerDtmModule.RK512CommServer.Lock();
		try
		{
			String systemTag = GetFlexiLinkStationSystemTag(letter);
			if (!String.IsNullOrEmpty(systemTag))
			{
				FlexiLinkStationEventArgs eventArgs = new FlexiLinkStationEventArgs(systemTag, letter);
				OnConnectingStation(eventArgs);
			}
		}
		finally
		{
		  OwnerDtmModule.RK512CommServer.Unlock();
		}
	}

	/// <summary>
	/// True only when the network allows connecting and one of its connected devices is assigned
	/// this letter.
	/// </summary>
	public Boolean CanConnectStation(FlexiLinkLetter letter)
	{
		if (!OwnerDtmModule.FlexiLinkNetwork.CheckCanPerform(FlexiLinkOnlineOperation.ConnectToNetwork))
        {
		  return false;
        }

		foreach (IFlexiLinkDeviceInfo deviceInfo in OwnerDtmModule.FlexiLinkNetwork.ConnectedFlexiLinkDevices)
		{
		  if (deviceInfo.AssignedLetter == letter)
          { 
		    return true;
          }
		}
	    return false;
      
	}

	/// <summary>
	/// Raises DisconnectingStation under the lock only when a child holds the letter.
	/// </summary>
	public void DisconnectStation(FlexiLinkLetter letter)
	{
		OwnerDtmModule.RK512CommServer.Lock();
		try
		{
			String systemTag = GetFlexiLinkStationSystemTag(letter);
			if (!String.IsNullOrEmpty(systemTag))
			{
				FlexiLinkStationEventArgs eventArgs = new FlexiLinkStationEventArgs(systemTag, letter);
				OnDisconnectingStation(eventArgs);
			}
		}
		finally
		{
		  OwnerDtmModule.RK512CommServer.Unlock();
		}
	}

	public Boolean IsStationInstalled(FlexiLinkLetter letter)
	{
		return GetStationFdtInterface<IFlexiLinkStation>(letter) != null;
	}

	/// <summary>
	/// Rejects Unknown, and returns an empty string when there is no station or no FDT parameter
	/// interface.
	/// </summary>
	public String GetEfiAlignmentData(FlexiLinkLetter letter)
	{
		if (letter == FlexiLinkLetter.Unknown)
		{
			throw new ArgumentException("Invalid id.", "letter");
		}
		String systemTag = GetFlexiLinkStationSystemTag(letter);
		IStation station = GetStationBySystemTag(systemTag);
		if (station != null)
		{
			SolsaTra.V1.Station.Fdt.FdtParameters.IStationFdtParameters parameters = station.QueryFdtInterface<SolsaTra.V1.Station.Fdt.FdtParameters.IStationFdtParameters>();
			if (parameters != null)
			{
				return parameters.GetParameter(SolsaTra.V1.Station.Fdt.DtmAddress.Empty, FlexiLinkDeviceSpecificDataParameter);
			}
		}
		return String.Empty;
	}

	/// <summary>
	/// Returns the channel's delegating image for the letter, which exists even when no station is
	/// registered in that slot.
	/// </summary>
	public IFlexiLinkProcessImage GetStationProcessImage(FlexiLinkLetter letter)
	{
		return GetStationProcessImageCore(letter);
	}


	/// <summary>
	/// Example: outside the standard frame, with an empty slot and the DTM state off, the status is
	/// null, so CanAddStation and CanIdentifyStation are true. Delete, edit, connect and disconnect
	/// are false.
	/// </summary>
	public FlexiLinkOperationStatus GetOperationStatus(FlexiLinkLetter letter)
	{
		FlexiLinkOperationStatus operationStatus = new FlexiLinkOperationStatus();
		Boolean isStationRegistered = IsStationRegistered(letter);
		IStationStatus stationStatus = GetStationStatus(letter);
		SolsaTra.V1.Station.Online.OnlineState onlineState = stationStatus != null ? stationStatus.OnlineState : SolsaTra.V1.Station.Online.OnlineState.Offline;
		Boolean canEditConfig = stationStatus == null || stationStatus.CanEditConfiguration;
		operationStatus.CanAddStation = OwnerDtmModule.IsRunningUnderStandardFrame == false && !isStationRegistered && canEditConfig;
		operationStatus.CanDeleteStation = isStationRegistered && canEditConfig;
		operationStatus.CanIdentifyStation = !isStationRegistered && DTMModule.CurrentState == FDT_STATE.FDT_STATE_OFF;
		operationStatus.CanEditStation = OwnerDtmModule.IsRunningUnderStandardFrame == false && isStationRegistered;
		operationStatus.CanConnectStation = OwnerDtmModule.IsRunningUnderStandardFrame == false && onlineState.IsOffline && isStationRegistered;
		operationStatus.CanDisconnectStation = OwnerDtmModule.IsRunningUnderStandardFrame == false && onlineState.IsHeadOrSystemOnline && isStationRegistered;
		operationStatus.Letter = letter;
		return operationStatus;
	}

	#endregion

	#region IFdtFlexiLinkOperations Members
	/// <summary>
	///  Occurs when a new station is added by context menu.
	/// </summary>
    public event EventHandler<AddingNewStationEventArgs> AddingNewStation;
	
	public event EventHandler<FlexiLinkStationEventArgs> ConnectingStation;

	public event EventHandler<FlexiLinkStationEventArgs> DisconnectingStation;

	public event EventHandler<FlexiLinkStationEventArgs> ScanningStation;

	public event EventHandler NetworkSettingsDownloaded;

	public event EventHandler<NotifyPropertiesChanged> Changed;
    public event EventHandler<SolsaTra.V1_4_1.Station.FlexiLink.FlexiLinkLetterEventArgs> AddedNewStation;
    public event EventHandler<SolsaTra.V1_4_1.Station.FlexiLink.FlexiLinkLetterEventArgs> DeletedStation;

	public SolsaTra.V1_3_2.GPPro.IGPProItemProvider GetStationGPProItemProvider(FlexiLinkLetter letter)
	{
		return GetStationFdtInterface<SolsaTra.V1_3_2.GPPro.IGPProItemProvider>(letter);
	}

	public ITemporaryElementsProvider TemporaryElementsProvider
	{
      get { return _temporaryElementsProvider; }
	}
	/// <summary>
	/// Created once per channel and exposed through TemporaryElementsProvider.
	/// </summary>
	private readonly ITemporaryElementsProvider _temporaryElementsProvider = new TemporaryElementsProvider();

	#endregion

	#region Implementation of INotifyPropertiesChanged

	internal void OnNetworkSettingsDownloaded(EventArgs args)
	{
		EventHandler handler = NetworkSettingsDownloaded;
		EventHelper.Fire(handler, this, args);
	}

	private void OnAddedNewStation(FlexiLinkLetter letter)
	{
      EventHandler<SolsaTra.V1_4_1.Station.FlexiLink.FlexiLinkLetterEventArgs> handler = AddedNewStation;
      SolsaTra.V1_4_1.Station.FlexiLink.FlexiLinkLetterEventArgs args = new SolsaTra.V1_4_1.Station.FlexiLink.FlexiLinkLetterEventArgs(letter);
      EventHelper.Fire(handler, this, args);
    }

    private void OnDeletedStation(FlexiLinkLetter letter)
    {
      EventHandler<SolsaTra.V1_4_1.Station.FlexiLink.FlexiLinkLetterEventArgs> handler = DeletedStation;
      SolsaTra.V1_4_1.Station.FlexiLink.FlexiLinkLetterEventArgs args = new SolsaTra.V1_4_1.Station.FlexiLink.FlexiLinkLetterEventArgs(letter);
      EventHelper.Fire(handler, this, args);
    }

	/// <summary>
	/// When the value changes, it is pushed to every station inside one transaction. Setting the
	/// same value does nothing.
	/// </summary>
	public EfiBaudrate Baudrate
	{
		get
		{
			return _baudrate;
		}
		set
		{
			if (_baudrate != value)
			{
				using (BeginChangeTransaction())
				{
					_baudrate = value;
					foreach (FlexiLinkLetter letter in SbusInfo.ValidLetters)
					{
						UpdateStationEfiBaudrate(letter, value);
					}
					OnPropertyChanged("Baudrate");
				}
			}
		}
	}

	/// <summary>
	/// The first letter whose status supports IStationStatus4 supplies the baud rate. Example: when
	/// A lacks it and B has 19200, the channel takes 19200 and the setter pushes it to A, C and D.
	/// </summary>
	private void UpdateProjectEfiBaudrate()
	{
		foreach (FlexiLinkLetter letter in SbusInfo.ValidLetters)
		{
			SolsaTra.V1_4_1.Station.Status.IStationStatus4 iStationstatus = GetStationStatus(letter) as SolsaTra.V1_4_1.Station.Status.IStationStatus4;
			if (iStationstatus == null)
			{
				continue;
			}

			Baudrate = iStationstatus.Baudrate;
			break;
		}
	}

	/// <summary>
	/// The handler is detached during the write, so the station's own Baudrate change does not call
	/// back into StationStatus_Changed and UpdateProjectEfiBaudrate. It is reattached in finally.
	/// </summary>
	private void UpdateStationEfiBaudrate(FlexiLinkLetter letter, EfiBaudrate baudrate)
	{
		SolsaTra.V1_4_1.Station.Status.IStationStatus4 iStationstatus = GetStationStatus(letter) as SolsaTra.V1_4_1.Station.Status.IStationStatus4;
		if (iStationstatus != null)
		{
		  ((IStationStatus)iStationstatus).Changed -= new EventHandler<NotifyPropertiesChanged>(StationStatus_Changed);
		  try
          {
            iStationstatus.Baudrate = baudrate;
          }
          finally
          {
            ((IStationStatus)iStationstatus).Changed += new EventHandler<NotifyPropertiesChanged>(StationStatus_Changed);
		  }
		}
	}

	public void OnChanged(NotifyPropertiesChanged args)
	{
		EventHandler<NotifyPropertiesChanged> handler = Changed;
		EventHelper.Fire(handler, this, args);
	}

	/// <summary>
	/// Records the property name in the shared transaction instead of raising Changed directly.
	/// </summary>
	private void OnPropertyChanged(String property)
	{
		_changeTransaction.OnPropertyChanged(property);
	}

	/// <summary>
	/// Returns the single shared transaction object. Each using block pairs one BeginTransaction
	/// with one Dispose on that object.
	/// </summary>
	private IDisposable BeginChangeTransaction()
	{
		_changeTransaction.BeginTransaction();
		return _changeTransaction;
	}

	/// <summary>
	/// Gets the host device address.
	/// </summary>
	public Int32 HostDeviceAddress
	{
	  get
	  {
		return OwnerDtmModule.FlexiLinkNetwork.HostAddress;
	  }
	}

	#endregion
  }
}
