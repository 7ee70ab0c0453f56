using System;
using System.Collections.Generic;
using SolsaTra.V1.Module.Head;
using SolsaTra.V1.Module.Module;

namespace SolsaTra.V1.Station.Cml
{
    /// <summary>
    /// Gives access to the CML module list of a station.
    /// </summary>
    public interface IStationCml
    {
        /// <summary>
        /// The head module, which is also the first entry in Cml.
        /// </summary>
        IHeadModule Head { get; }
        /// <summary>
        /// List of CML Modules. Head is the first element.
        /// </summary>
        IList<IModule> Cml { get; }

        /// <summary>
        /// Returns only the modules that implement T.
        /// </summary>
        IEnumerable<T> GetModules<T>() where T: class;

        /// <summary>
        /// Returns null when the module has no bus address.
        /// </summary>
        int? GetModuleBusAddress(IModule module);

        /// <summary>
        /// Raised when the module list changes.
        /// </summary>
        event EventHandler CmlChanged;
    }
}
