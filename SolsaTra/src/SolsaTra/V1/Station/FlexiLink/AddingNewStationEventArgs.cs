using System;

namespace SolsaTra.V1.Station.FlexiLink
{
    /// <summary>
    /// Request to add a FlexiLink station. StationSystemTag is the only writable member and is how
    /// a handler answers. It stays null until a handler sets it, so null after raising means no
    /// station tag was supplied.
    /// </summary>
    public class AddingNewStationEventArgs : EventArgs
    {
        private readonly string _parentSystemTag;
        private readonly FlexiLinkLetter _letter;
        private readonly string _channelPath;
        private string _stationSystemTag;

        /// <summary>
        /// The parent system-tag of the dtm the new station will be added to.
        /// </summary>
        public string ParentSystemTag
        {
            get { return _parentSystemTag; }
        }

        /// <summary>
        /// The letter the new station will have.
        /// </summary>
        public FlexiLinkLetter Letter
        {
            get { return _letter; }
        }

        /// <summary>
        /// The channel path the station will be added to, or <b>NULL</b> if the channel path shouldn't be passed to FDT.
        /// </summary>
        public string ChannelPath
        {
            get { return _channelPath; }
        }

        /// <summary>
        /// Set this to the system-tag of the new station after the station has been added successfully in Asset Browser.
        /// </summary>
        public string StationSystemTag
        {
            get { return _stationSystemTag; }
            set { _stationSystemTag = value; }
        }

        public AddingNewStationEventArgs(string parentSystemTag, FlexiLinkLetter letter, string channelPath)
        {
            _parentSystemTag = parentSystemTag;
            _letter = letter;
            _channelPath = channelPath;
        }

        #region Overrides of Object

        public override string ToString()
        {
            // string.Format prints a null ChannelPath or tag as empty text.
            return string.Format("ParentSystemTag = {0}, Letter = {1}, Channel = {2}", _parentSystemTag, _letter, _channelPath);
        }

        #endregion
    }
}
