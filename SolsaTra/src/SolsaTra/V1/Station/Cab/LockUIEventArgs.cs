using System;

namespace SolsaTra.V1.Station.Cab {
    /// <summary>
    /// Values for the IsLocked parameter of the event <see cref="IStationCabPC.LockUI"/>.
    /// </summary>
    public class LockUIEventArgs : EventArgs {
        /// <summary>
        /// IsLocked parameter.
        /// </summary>
        private readonly bool _isLocked;

        /// <summary>
        /// Initializes a new instance of the <see cref="LockUIEventArgs" /> class.
        /// </summary>
        /// <param name="isLocked">
        /// If set to <c>true</c> if the is to be locked; otherwise <c>false</c>.
        /// </param>
        public LockUIEventArgs(bool isLocked) {
            // Any bool is valid; there is no state besides locked and unlocked.
            _isLocked = isLocked;
        }

        /// <summary>
        /// Gets a value indicating whether this instance is locked.
        /// </summary>
        /// <value> <c>true</c> if this instance is locked; otherwise, <c>false</c>. </value>
        public bool IsLocked {
            get {
                return _isLocked;
            }
        }

        /// <summary>
        /// Converts the event argument values into a string.
        /// </summary>
        /// <returns> A <see cref="System.String" /> that represents this instance. </returns>
        public override string ToString() {
            if (!IsLocked) return "Unlocked";
            return "Locked";
        }
    }
}
