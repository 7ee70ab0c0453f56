using System;

namespace SolsaTra.V1.Station.Cml {
    /// <summary>
    /// Values for the InsertPosition parameter and the InsertedModule of the event
    /// <see cref="Station.Cml.ModuleCommunicationLayer.ModuleAdded"/>.
    /// </summary>
    public class ModuleAddedEventArgs : EventArgs {
        /// <summary>
        /// InsertedModule parameter.
        /// </summary>
        private readonly global::SolsaTra.V1.Module.Module.IModule _insertedModule;

        /// <summary>
        /// InsertPosition parameter.
        /// </summary>
        private readonly int _insertPosition;

        /// <summary>
        /// Initializes a new instance of the <see cref="ModuleAddedEventArgs" /> class.
        /// </summary>
        /// <param name="insertPosition">Position of the inserted module.</param>
        /// <param name="insertedModule">The inserted module.</param>
        public ModuleAddedEventArgs(int insertPosition, global::SolsaTra.V1.Module.Module.IModule insertedModule) {
            // The position is stored without a range check.
            _insertPosition = insertPosition;
            // Holds the module reference as passed, null included; no copy is made here.
            _insertedModule = insertedModule;
        }

        /// <summary>
        /// Gets a copy of the inserted module.
        /// </summary>
        /// <value>
        /// The inserted module.
        /// </value>
        public global::SolsaTra.V1.Module.Module.IModule InsertedModule {
            get {
                return _insertedModule;
            }
        }

        /// <summary>
        /// Gets the insert position.
        /// </summary>
        /// <value>
        /// The insert position.
        /// </value>
        public int InsertPosition {
            get {
                return _insertPosition;
            }
        }

        /// <summary>
        /// Converts the event argument values into a string.
        /// </summary>
        /// <returns> <see cref="string"/> that represents this instance. </returns>
        public override string ToString() {
            // Only the position is shown; the inserted module is left out.
            return string.Format("InsertPosition = {0}", InsertPosition);
        }
    }
}
