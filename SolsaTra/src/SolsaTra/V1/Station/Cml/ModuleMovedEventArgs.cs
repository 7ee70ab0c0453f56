using System;

namespace SolsaTra.V1.Station.Cml {
    /// <summary>
    /// Values for the NewPosition, PreviousPosition and MovedModule parameters
    /// of the event <see cref="Station.Cml.ModuleCommunicationLayer.ModuleMoved"/>.
    /// </summary>
    public class ModuleMovedEventArgs : EventArgs {
        /// <summary>
        /// MovedModule parameter.
        /// </summary>
        private readonly global::SolsaTra.V1.Module.Module.IBackplaneModule _movedModule;

        /// <summary>
        /// NewPosition parameter.
        /// </summary>
        private readonly int _newPosition;

        /// <summary>
        /// PreviousPosition parameter.
        /// </summary>
        private readonly int _previousPosition;

        /// <summary>
        /// Initializes a new instance of the <see cref="ModuleMovedEventArgs"/> class.
        /// </summary>
        /// <param name="previousPosition">Position of the module before moving it.</param>
        /// <param name="newPosition">Position of the module after moving it.</param>
        /// <param name="movedModule">The moved module.</param>
        public ModuleMovedEventArgs(int previousPosition, int newPosition, global::SolsaTra.V1.Module.Module.IBackplaneModule movedModule) {
            // Positions are stored without checks; equal previous and new positions are not
            // rejected.
            _previousPosition = previousPosition;
            _newPosition = newPosition;
            // Holds the module reference as passed, null included; this class makes no copy of its
            // own.
            _movedModule = movedModule;
        }

        /// <summary>
        /// Gets a copy of the affected moved module.
        /// </summary>
        /// <value>
        /// The moved module.
        /// </value>
        public global::SolsaTra.V1.Module.Module.IBackplaneModule MovedModule {
            get {
                return _movedModule;
            }
        }

        /// <summary>
        /// Gets the position of the module after moving it.
        /// </summary>
        /// <value>
        /// The new position.
        /// </value>
        public int NewPosition {
            get {
                return _newPosition;
            }
        }

        /// <summary>
        /// Gets the position of the module before moving it.
        /// </summary>
        /// <value>
        /// The previous position.
        /// </value>
        public int PreviousPosition {
            get {
                return _previousPosition;
            }
        }

        /// <summary>
        /// Converts the event argument values into a string.
        /// </summary>
        /// <returns> <see cref="string"/> that represents this instance. </returns>
        public override string ToString() {
            // The moved module is left out of the text; only the two positions are shown.
            return string.Format("PreviousPosition = {0}, NewPosition = {1}", PreviousPosition, NewPosition);
        }
    }
}
