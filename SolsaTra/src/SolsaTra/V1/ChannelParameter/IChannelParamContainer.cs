/*
 * Channel parameters keyed by ChannelParameterId, at most one entry per identifier.
 */
using System.Collections.Generic;

namespace SolsaTra.V1.ChannelParameter
{
    public interface IChannelParamContainer
    {
        IDictionary<ChannelParameterId, IChannelParameter> Parameters { get; }
    }
}
