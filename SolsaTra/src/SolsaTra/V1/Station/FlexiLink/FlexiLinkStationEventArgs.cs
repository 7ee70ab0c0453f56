/*
 * Event data naming a station by its system tag and FlexiLink letter; both are fixed at
 * construction and both appear in ToString.
 */
using System;

namespace SolsaTra.V1.Station.FlexiLink
{
    public class FlexiLinkStationEventArgs : EventArgs
    {
        private readonly string _stationSystemTag;
        private readonly FlexiLinkLetter _letter;

        public string StationSystemTag
        {
            get { return _stationSystemTag; }
        }

        public FlexiLinkLetter Letter
        {
            get { return _letter; }
        }

        public FlexiLinkStationEventArgs(string stationSystemTag, FlexiLinkLetter letter)
        {
            _stationSystemTag = stationSystemTag;
            _letter = letter;
        }

        #region Overrides of Object

        public override string ToString()
        {
            // A null tag prints as empty text, since string.Format treats null arguments as empty.
            return string.Format("StationSystemTag = {0}, Letter = {1}", _stationSystemTag, _letter);
        }

        #endregion
    }
}
