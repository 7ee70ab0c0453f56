using System;

namespace SolsaTra.V1.Station.Fdt
{
    /// <summary>
    /// Base station interface; it is disposable, so holders must dispose of it.
    /// </summary>
    public interface IStation : IDisposable
    {
        /// <summary>
        /// Queries an interface from the DTM implementing the interface.
        /// </summary>
        /// <typeparam name="T">Type of the interface to query.</typeparam>
        /// <returns>Interface.</returns>
        T QueryFdtInterface<T>();

        /// <summary>
        /// Sets an interface of the DTM to forward to.
        /// </summary>
        /// <typeparam name="T">Type of the interface to forward.</typeparam>
        /// <param name="dtmInterface">Interface of the DTM.</param>
        void SetDtmInterface<T>(T dtmInterface);
    }
}
