using System.Collections.Generic;

using SolsaTra.V1.Station.Fdt;

namespace SolsaTra.V1.Module.ConnectableModule
{
	/// <summary>
	/// Information about a communication channel.
	/// </summary>
	public class FdtChannelInfo
	{
		/// <summary>
		/// The Dtm address of the data channel.
		/// </summary>
		private readonly DtmAddress _dtmAddress;

		/// <summary>
		/// The endpoint representing the data channel in the logic.
		/// </summary>
		private readonly ConnectionEndpoint _endpoint;

		/// <summary>
		/// Any sub channels connected to the endpoint.
		/// </summary>
		private readonly FdtChannelInfoList _childChannels;

		public DtmAddress DtmAddress
		{
			get { return _dtmAddress; }
		}

		public ConnectionEndpoint Endpoint
		{
			get { return _endpoint; }
		}

		public FdtChannelInfoList ChildChannels
		{
			get { return _childChannels; }
		}

		/// <summary>
		/// ChildChannels stays null with this constructor, so callers must check for null and not
		/// only for an empty list.
		/// </summary>
		public FdtChannelInfo(ConnectionEndpoint endpoint, DtmAddress dtmAddress)
		{
			_endpoint = endpoint;
			_dtmAddress = dtmAddress;
		}

		public FdtChannelInfo(ConnectionEndpoint endpoint, DtmAddress dtmAddress, IList<FdtChannelInfo> childChannels)
			: this(endpoint, dtmAddress)
		{
			if (childChannels != null)
			{
				// ReadOnlyCollection wraps the given list without copying it, so later changes to
				// that list remain visible here.
				_childChannels = new FdtChannelInfoList(childChannels);
			}
		}

		public FdtChannelInfo(ConnectionEndpoint endpoint, DtmAddress dtmAddress, FdtChannelInfo childChannel)
			: this(endpoint, dtmAddress)
		{
			if (childChannel != null)
			{
				_childChannels = new FdtChannelInfoList(new FdtChannelInfo[] { childChannel });
			}
		}

		/// <summary>
		/// Searches depth-first through every child level and matches by reference. Returns false
		/// for a null ancestor or for an ancestor without children.
		/// </summary>
		public bool IsDescendentOf(FdtChannelInfo ancestor)
		{
			if (ancestor == null)
			{
				return false;
			}

			FdtChannelInfoList children = ancestor.ChildChannels;
			if (children == null || children.Count == 0)
			{
				return false;
			}

			foreach (FdtChannelInfo info in children)
			{
				if (info == this)
				{
					return true;
				}

				if (IsDescendentOf(info))
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Returns a <see cref="string"/> that represents the current <see cref="object"/>.
		/// </summary>
		public override string ToString()
		{
			// DtmAddress is a value type, so no null check is needed.
			return DtmAddress.ToString();
		}
	}
}
