using System;

namespace SolsaTra.V1.Station.Cab {
    /// <summary>
    /// Values for the IsRegister parameter of the event <see cref="IStationCabPC.RegisterUIExtensionSite"/>.
    /// </summary>
    public class RegisterUIExtensionSiteEventArgs : EventArgs {
        /// <summary>
        /// IsRegister parameter.
        /// </summary>
        private readonly bool _isRegister;

        /// <summary>
        /// UIExtensionSite parameter.
        /// </summary>
        private readonly string _uiExtensionSite;

        /// <summary>
        /// Initializes a new instance of the <see cref="RegisterUIExtensionSiteEventArgs" /> class.
        /// </summary>
        /// <param name="isRegister"> If set to <c>true</c> then register, otherwise unregister .</param>
        /// <param name="uiExtensionSite"> Name of the UIExtensionSite. </param>
        public RegisterUIExtensionSiteEventArgs(bool isRegister, string uiExtensionSite) {
            // The site name is not validated; null is stored as given.
            _isRegister = isRegister;
            _uiExtensionSite = uiExtensionSite;
        }

        /// <summary>
        /// Gets a value indicating whether [is register].
        /// </summary>
        /// <value> <c>true</c> if [is register]; otherwise, <c>false</c>. </value>
        public bool IsRegister {
            get {
                return _isRegister;
            }
        }

        /// <summary>
        /// Gets the name of the UIExtensionSite.
        /// </summary>
        /// <value> The name of the UIExtensionSite. </value>
        public string UIExtensionSite {
            get {
                return _uiExtensionSite;
            }
        }

        /// <summary>
        /// Converts the event argument values into a string.
        /// </summary>
        /// <returns> A <see cref="System.String" /> that represents this instance. </returns>
        public override string ToString() {
            // A null site name is concatenated as empty, giving just "Register " or "Unregister ".
            if (!IsRegister) return "Unregister " + UIExtensionSite;
            return "Register " + UIExtensionSite;
        }
    }
}
