using System;

namespace SolsaTra.V1.Station.Cml {
    /// <summary>
    /// Values for the RemovePosition parameter of the event <see cref="Station.Cml.ModuleCommunicationLayer.ModuleRemoved"/>.
    /// </summary>
    public class ModuleRemovedEventArgs : EventArgs {
        /// <summary>
        /// RemovePosition parameter.
        /// </summary>
        private readonly int _removePosition;

        /// <summary>
        /// Initializes a new instance of the <see cref="ModuleRemovedEventArgs" /> class.
        /// </summary>
        /// <param name="removePosition">Position of the removed module.</param>
        public ModuleRemovedEventArgs(int removePosition) {
            // Stored without a range check.
            _removePosition = removePosition;
        }

        /// <summary>
        /// Gets the position of the removed module.
        /// </summary>
        /// <value>
        /// The remove position.
        /// </value>
        public int RemovePosition {
            get {
                return _removePosition;
            }
        }

        /// <summary>
        /// Converts the event argument values into a string.
        /// </summary>
        /// <returns> <see cref="string" /> that represents this instance. </returns>
        public override string ToString() {
            // E.g. position 3 gives "RemovePosition = 3".
            return string.Format("RemovePosition = {0}", RemovePosition);
        }
    }
}
