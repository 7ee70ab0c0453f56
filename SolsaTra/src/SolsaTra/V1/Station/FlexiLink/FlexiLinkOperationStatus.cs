/*
 * Mutable set of flags stating which station operations (add, edit, delete, identify, connect,
 * disconnect) apply to one FlexiLink letter. Every flag is false until a caller sets it.
 */
namespace SolsaTra.V1.Station.FlexiLink
{
    public class FlexiLinkOperationStatus
    {
        private bool _canAddStation;
        private bool _canDeleteStation;
        private bool _canEditStation;
        private bool _canIdentifyStation;
        private bool _canConnectStation;
        private bool _canDisconnectStation;

        /// <summary>
        /// The letter these flags apply to; it is also the whole ToString text, so flag values do
        /// not show up in debug output.
        /// </summary>
        private FlexiLinkLetter _letter;

        public bool CanAddStation
        {
            get { return _canAddStation; }
            set { _canAddStation = value; }
        }

        public bool CanEditStation
        {
            get { return _canEditStation; }
            set { _canEditStation = value; }
        }

        public bool CanDeleteStation
        {
            get { return _canDeleteStation; }
            set { _canDeleteStation = value; }
        }

        public bool CanIdentifyStation
        {
            get { return _canIdentifyStation; }
            set { _canIdentifyStation = value; }
        }

        public bool CanConnectStation
        {
            get { return _canConnectStation; }
            set { _canConnectStation = value; }
        }

        public bool CanDisconnectStation
        {
            get { return _canDisconnectStation; }
            set { _canDisconnectStation = value; }
        }

        public FlexiLinkLetter Letter
        {
            get { return _letter; }
            set { _letter = value; }
        }

        #region Overrides of Object

        public override string ToString()
        {
            return Letter.ToString();
        }

        #endregion
    }
}
