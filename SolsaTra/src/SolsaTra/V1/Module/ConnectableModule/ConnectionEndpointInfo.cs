using System.Collections.Generic;

using SolsaTra.V1.ChannelParameter;

namespace SolsaTra.V1.Module.ConnectableModule
{
	/// <summary>
	/// Information on a <see cref="ConnectionEndpoint"/> to display in channel assign- ments,
	/// error messages and FDT user interfaces.
	/// </summary>
	public class ConnectionEndpointInfo
	{
		/// <summary>
		/// Plain data holder. No setter validates its value or checks it against the other values;
		/// filling it consistently is up to the module that builds it.
		/// </summary>
		private ConnectionEndpoint _endpoint;
		private int _channelNumber;
		private bool _isConnected;
		private short _connectedElementId;
		private int _connectedElementTypeId;
		private short _connectedSubElementIndex;
		private string _connectedElementTagName;
		private string _connectedSubElementTagName;
		private bool _isTested;
		private IList<string> _fullTestOutputNames;
		private IList<string> _testOutputNames;
		private IList<int?> _longTestGapTimeValues;
		private IChannelParamContainer _supportedChannelParameters;
		private IList<int> _testGapTimeValues;
		private IList<int> _testPeriodValues;

		/// <summary>
		/// Identifies the connection endpoint.
		/// </summary>
		public ConnectionEndpoint Endpoint
		{
			get { return _endpoint; }
			set { _endpoint = value; }
		}

		/// <summary>
		/// Each endpoint can belong to a higher level channel. Channel numbers start
		/// at 1. A dual channel sensor or an FCP module channel are examples for such
		/// a higher level channel. It is the responsibility of the module implementing
		/// the endpoint to return meaningful channel numbers here. A safety PLC uses
		/// these information to arrange the endpoints of subelements connected to
		/// FSO blocks into channels.
		/// </summary>
		public int ChannelNumber
		{
			get { return _channelNumber; }
			set { _channelNumber = value; }
		}

		/// <summary>
		/// true if the endpoint is connected.
		/// </summary>
		public bool IsConnected
		{
			// Stored separately from Endpoint.IsConnected; the two are not kept in step here.
			get { return _isConnected; }
			set { _isConnected = value; }
		}

		/// <summary>
		/// Returns true if the endpoint is of dual channel.
		/// </summary>
		public bool IsDualChannel
		{
			// True only when the channel number is exactly 2. Channel 1, channel 3 and the default
			// 0 all yield false.
			get { return ChannelNumber == 2; }
		}

		/// <summary>
		/// element ID. Valid if and only if IsConnected returns true.
		/// </summary>
		public short ConnectedElementId
		{
			// When not connected, the element fields keep whatever was last assigned, or 0 and
			// null by default. Check IsConnected before reading them.
			get { return _connectedElementId; }
			set { _connectedElementId = value; }
		}

		/// <summary>
		/// type ID. Valid if and only if IsConnected returns true.
		/// </summary>
		public int ConnectedElementTypeId
		{
			get { return _connectedElementTypeId; }
			set { _connectedElementTypeId = value; }
		}

		/// <summary>
		/// index. Valid if and only if IsConnected returns true.
		/// </summary>
		public short ConnectedSubElementIndex
		{
			get { return _connectedSubElementIndex; }
			set { _connectedSubElementIndex = value; }
		}

		/// <summary>
		/// Element name. Valid if and only if IsConnected returns true.
		/// </summary>
		public string ConnectedElementTagName
		{
			get { return _connectedElementTagName; }
			set { _connectedElementTagName = value; }
		}

		/// <summary>
		/// element or DataType. Valid if and only if IsConnected returns true.
		/// </summary>
		public string ConnectedSubElementTagName
		{
			get { return _connectedSubElementTagName; }
			set { _connectedSubElementTagName = value; }
		}

		/// <summary>
		/// true if the endpoint is testable and should be tested.
		/// </summary>
		public bool IsTested
		{
			get { return _isTested; }
			set { _isTested = value; }
		}

		/// <summary>
		/// Specifies the full output variable names, one for each test pulse gap, e.g.
		/// [ S201_T1, S201_T2 ]. The full name shall be relative to the detected head
		/// of the F-Square application.
		/// Valid if and only if IsTested returns true.
		/// </summary>
		public IList<string> FullTestOutputNames
		{
			// Any of these lists may be null, because nothing in this class allocates them.
			get { return _fullTestOutputNames; }
			set { _fullTestOutputNames = value; }
		}

		/// <summary>
		/// Specifies the output variable names, one for each test pulse gap, e.g.
		/// [ S201_T1, S201_T2 ]. Valid if and only if IsTested returns true.
		/// </summary>
		public IList<string> TestOutputNames
		{
			get { return _testOutputNames; }
			set { _testOutputNames = value; }
		}

		/// <summary>
		/// Specifies the gap time in ms for extended gaps for each testable gap.
		/// [ null, null, 35 ].
		/// The value of a list item is null if the gap is not tested or there is no extended
		/// gap time connected.
		/// Valid if and only if IsTested returns true.
		/// </summary>
		public IList<int?> LongTestGapTimeValues
		{
			// Items may be null here, unlike TestGapTimeValues and TestPeriodValues, whose items
			// are plain ints.
			get { return _longTestGapTimeValues; }
			set { _longTestGapTimeValues = value; }
		}

		/// <summary>
		/// contains all supported parameters of a channel.
		/// </summary>
		/// <seealso cref="IChannelParamContainer"/>
		public IChannelParamContainer SupportedChannelParameters
		{
			get { return _supportedChannelParameters; }
			set { _supportedChannelParameters = value; }
		}

		/// <summary>
		/// Specifies the gap time in ms for each testable gap.
		/// </summary>
		public IList<int> TestGapTimeValues
		{
			get { return _testGapTimeValues; }
			set { _testGapTimeValues = value; }
		}

		/// <summary>
		/// Specifies the test pulse period in ms for each testable gap.
		/// </summary>
		public IList<int> TestPeriodValues
		{
			get { return _testPeriodValues; }
			set { _testPeriodValues = value; }
		}

		/// <summary>
		/// Returns a string representation for this object.
		/// </summary>
		/// <returns>
		/// String representation for this object.
		/// </returns>
		public override string ToString()
		{
			// Shows the endpoint's Title; a null Endpoint gives "Endpoint = ''".
			return string.Format("Endpoint = '{0}'", this.Endpoint);
		}
	}
}
