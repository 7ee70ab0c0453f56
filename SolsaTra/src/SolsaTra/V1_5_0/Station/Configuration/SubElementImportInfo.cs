/*
 * Import data for one sub-element, including its pin, tag name, piece count, channel parameters
 * and possible NessyFE candidates. It serves as the IChannelParamContainer for those parameters.
 */
using System.Collections.Generic;
using SolsaTra.V1.ChannelParameter;
using SolsaTra.V1.Element;
using SolsaTra.V1_6_1.Element;

namespace SolsaTra.V1_5_0.Station.Configuration
{
    public class SubElementImportInfo : IChannelParamContainer
    {
        public SubElementImportInfo()
        {
            // The parameter dictionary is created once and has a private setter. Because it is
            // keyed by ChannelParameterId, it holds at most one parameter per id.
            Parameters = new Dictionary<ChannelParameterId, IChannelParameter>();
        }

        public ISubElement CreatedSubElement { get; set; }
        public string Pin { get; set; }
        public string TagName { get; set; }
        public int? PieceCount { get; set; }
        public IDictionary<ChannelParameterId, IChannelParameter> Parameters { get; private set; }
        /// <summary>
        /// Unlike Parameters, this list is not created in the constructor and stays null until set.
        /// </summary>
        public IList<INessyFE> PossibleNessyFEs { get; set; }

        public override string ToString()
        {
            return "Subelement at " + Pin;
        }
    }
}
