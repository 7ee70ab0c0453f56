using System.Collections.Generic;
using System.Collections.ObjectModel;

using SolsaTra.V1.Station.Fdt;

namespace SolsaTra.V1.Module.ConnectableModule
{
	/// <summary>
	/// Read-only wrapper over the given list. Every lookup scans the list in order and returns the
	/// first match.
	/// </summary>
	public class FdtChannelInfoList : ReadOnlyCollection<FdtChannelInfo>
	{
		/// <summary>
		/// Returns a list of connection endpoints related to the FDT channels.
		/// </summary>
		/// <remarks>
		/// Only the top-level channels of the FDT channel hierarchy are evaluated.
		/// </remarks>
		/// <value>
		/// A list of connection endpoints related to the FDT channels.
		/// </value>
		public IList<ConnectionEndpoint> Endpoints
		{
			get
			{
				List<ConnectionEndpoint> endpoints = new List<ConnectionEndpoint>();
				foreach (FdtChannelInfo info in this)
				{
					// An endpoint shared by several channels appears once, in the order of its
					// first occurrence.
					if (!endpoints.Contains(info.Endpoint))
					{
						endpoints.Add(info.Endpoint);
					}
				}

				return endpoints;
			}
		}

		/// <summary>
		/// Returns a list of FDT channel names used by this module.
		/// </summary>
		/// <remarks>
		/// Only the top-level channels of the FDT channel hierarchy are evaluated.
		/// </remarks>
		/// <value>
		/// A list of FDT channel names.
		/// </value>
		public IList<string> FdtChannels
		{
			get
			{
				List<string> fdtChannels = new List<string>();
				foreach (FdtChannelInfo info in this)
				{
					// Channel names are de-duplicated the same way and keep the order in which
					// they are first seen.
					if (!fdtChannels.Contains(info.DtmAddress.FdtChannel))
					{
						fdtChannels.Add(info.DtmAddress.FdtChannel);
					}
				}

				return fdtChannels;
			}
		}

		public FdtChannelInfoList(IList<FdtChannelInfo> list) : base(list)
		{
		}

		public int GetAddressCount(string fdtChannel)
		{
			return GetAddresses(fdtChannel).Count;
		}

		public IList<int> GetAddresses(string fdtChannel)
		{
			List<int> result = new List<int>();
			foreach (FdtChannelInfo info in this)
			{
				DtmAddress dtmAddress = info.DtmAddress;
				// Duplicate addresses are kept, so GetAddressCount counts every matching channel.
				if (dtmAddress.FdtChannel == fdtChannel)
				{
					result.Add(info.DtmAddress.ChannelAddress);
				}
			}

			return result;
		}

		public FdtChannelInfoList GetChildChannels(ConnectionEndpoint endpoint)
		{
			FdtChannelInfo info = GetFdtChannelInfo(endpoint);
			if (info == null)
			{
				// Null is returned both for an endpoint that is not in this list and for one
				// without children.
				return null;
			}

			return info.ChildChannels;
		}

		public ConnectionEndpoint GetEndpoint(DtmAddress dtmAddress)
		{
			foreach (FdtChannelInfo channel in this)
			{
				if (channel.DtmAddress == dtmAddress)
				{
					return channel.Endpoint;
				}
			}

			return null;
		}

		public FdtChannelInfo GetFdtChannelInfo(ConnectionEndpoint endpoint)
		{
			foreach (FdtChannelInfo channel in this)
			{
				if (object.ReferenceEquals(channel.Endpoint, endpoint))
				{
					return channel;
				}
			}

			return null;
		}

		public DtmAddress? GetDtmAddress(ConnectionEndpoint endpoint)
		{
			FdtChannelInfo info = GetFdtChannelInfo(endpoint);
			if (info == null)
			{
				// The return type is nullable so that an unknown endpoint yields null rather than
				// a default address.
				return null;
			}

			return info.DtmAddress;
		}
	}
}
