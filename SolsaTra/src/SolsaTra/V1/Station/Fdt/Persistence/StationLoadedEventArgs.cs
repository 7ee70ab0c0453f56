/*
 * Event data carrying the load context of a station that has been loaded.
 */
using System;
using SolsaTra.V1.Module.Configuration;

namespace SolsaTra.V1.Station.Fdt.Persistence
{
    public class StationLoadedEventArgs : EventArgs
    {
        private readonly ILoadContext _context;

        public ILoadContext Context
        {
            get { return _context; }
        }

        public StationLoadedEventArgs(ILoadContext context)
        {
            _context = context;
        }

        #region Overrides of Object

        /// <summary>
        /// Delegates to the context's own text; the constructor stores the context without a null
        /// check.
        /// </summary>
        public override string ToString()
        {
            return Context.ToString();
        }

        #endregion
    }
}
