using System;
using SolsaTra.V1.Module.Versions;

namespace SolsaTra.V1.Station.Fdt.Persistence
{
    /// <summary>
    /// Stores and restores station data. Save and Load use the same string format.
    /// </summary>
    public interface IStationStorage
    {
        /// <summary>
        /// Initialize empty instance (empty head, empty template).
        /// </summary>
        /// <param name="fdtName">Name of FDT application loading the head</param>
        /// <param name="firmwareVersion">Firmware version that will be set</param>
        /// <remarks>LoadInstance sets the state machine to 'clean' too,
        /// but only if LoadInstance succeeds. In case of exception we don't know
        /// whether IStation is in invalid state or not.
        /// Therefore we implicitly call ResetInstance before LoadInstance.
        /// Don't put IStation into clean state itself, but leave this to LoadInstance
        /// for easier consistency.
        /// </remarks>
        void CreateInstance(string fdtName, FirmwareVersion firmwareVersion);

        /// <summary>
        /// Calls LoadInstance with empty string parameter to set the IStation onto
        /// its initial state. A previous loaded instance is released.
        /// </summary>
        /// <remarks>LoadInstance("") sets the state machine to 'clean' too,
        /// but only if LoadInstance succeeds. In case of exception we don't know
        /// whether IStation is in invalid state or not.
        /// Therefore we catch exception here and force IStation into an invalid state
        /// itself and rethrow.</remarks>
        void ResetInstance();

        /// <summary>
        /// Set this to true is data differs from saved data, so needs saving/loading.
        /// This state is automatically reset to false by LoadInstance and SaveInstance.
        /// </summary>
        bool IsDirty { get; }

        /// <summary>
        /// Raised after a station has been loaded.
        /// </summary>
        event EventHandler<StationLoadedEventArgs> StationLoaded;

        /// <summary>
        ///   Load an instance of station's data information
        /// </summary>
        /// <param name = "data">
        ///   Use <see cref = "SaveInstance" /> to retrieve data or create valid template string.
        /// </param>
        /// <remark>LoadInstance sets this flag via LoadDataSet.
        /// Client plugins just set this flag and should not care about.</remark>
        ///
        /// <remarks>If data string is empty station is set back to empty setup.</remarks>
        void LoadInstance(string data);

        /// <summary>
        ///   Save an instance of station's data information
        /// </summary>
        /// <returns>String containing all data of the station's data (logic, parameters, etc.)
        ///   depending on the implementation of our vendor</returns>
        /// <remark>SaveInstance sets this flag via SaveDataSet.
        /// Client plugins just set this flag and should not care about.</remark>
        string SaveInstance();

        /// <summary>
        /// Check if station data set is valid and can be loaded, saved or downloaded if necessary.
        /// </summary>
        /// <returns>True if successful, false if a verification routine fails.</returns>
        /// <remarks>Don't do another check in SaveInstance, download, etc,
        /// since data structure is not supposed to get messed up.
        /// The head will do its own validity check immediately after loading or uploading.</remarks>
        bool VerifyDataSet();

        /// <summary>
        /// Calls AfterChildrenLoaded methods on Head and
        /// each module afterwards. This method is only needed for
        /// the editor.
        /// </summary>
        void AfterChildrenLoaded();
    }
}
