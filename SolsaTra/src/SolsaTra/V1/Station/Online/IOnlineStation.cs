using System;
using System.Collections.Generic;
using SolsaTra.V1.Module.Module;
using SolsaTra.V1.Obfuscation;
using SolsaTra.V1.PI;

namespace SolsaTra.V1.Station.Online
{
    /// <summary>
    /// Mechanism to enable the procedure asking for a special reason is<br/>
    /// deactivated for entering online operation mode, state updates would be disturbed.<br/>
    /// For example FlexiLink configuration opens more than one device-FDT over a framework.
    /// </summary>
    public interface IOnlineStation
    {
        /// <summary>
        /// Used to register the interest of a module instance in certain types of data from the BitDispatcher.
        /// Specify all types of bits that should be available in the GetLogicBits or GetDiagnosisBits function
        /// through which the client receives data.
        /// You can update the list during runtime.
        /// </summary>
        /// <param name="sourceTypes">Contains the source id of each bit that shall be returned.</param>
        void AddInterestInBits(IEnumerable<SourceType> sourceTypes, string consumerName);

        /// <summary>
        /// Remove interest in bits.
        /// </summary>
        /// <param name="consumerName">Name of the module instance that shall be removed</param>
        void RemoveInterestInBits(string consumerName);

        /// <summary>
        /// Remove list of special bits from list of bits.
        /// </summary>
        /// <param name="sourceTypes">Special bits that shall be removed.</param>
        /// <param name="consumerName">Consumer to remove interest with.</param>
        void RemoveInterestInBits(IEnumerable<SourceType> sourceTypes, string consumerName);

        /// <summary>
        /// Raised when the online monitoring state changes.
        /// </summary>
        event EventHandler<OnlineMonitorStateChangedEventArgs> OnlineMonitorStateChanged;

        /// <summary>
        /// Runs once per second when station is actively monitoring data stream.
        /// </summary>
        /// <remarks>
        /// CAB engine requires plug-ins to do any slow operations on worker threads. By implementing
        /// ITick, plug-in can run a callback function at regular interval independent of the main loop.
        /// The request for events must be done when station is in online operation mode.
        /// </remarks>
        event EventHandler<OnlineMonitorTickEventArgs> OnlineMonitorTick;

        /// <summary>
        /// Occurs with each UI timer callback, during which UI values can update.
        /// </summary>
        /// <remarks>Occurs with each UI timer callback (~6Hz), during which UI values can update.
        /// Plugin classes that update only at this speed should implement the ITickUI interface.
        /// When called, plugin instances are able to update their own internal display state.</remarks>
        event EventHandler<OnlineMonitorUITickEventArgs> OnlineMonitorUITick;
    }
}
