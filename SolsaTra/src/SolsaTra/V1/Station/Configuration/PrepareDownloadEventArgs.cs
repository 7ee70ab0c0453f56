using System;
using System.Diagnostics.CodeAnalysis;

namespace SolsaTra.V1.Station.Configuration {
    /// <summary>
    /// Valus for the  <see cref="PrepareDownloadContext"/> parameters named
    /// DestinationDevice, sourceDevice of the event <see cref="IStationConfigurator.PrepareDownloadComplete"/>.
    /// </summary>
    public class PrepareDownloadEventArgs : EventArgs {
        private readonly PrepareDownloadContext _context;

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="PrepareDownloadEventArgs"/> class.
        /// </summary>
        /// <param name="context">The prepare download context.</param>
        public PrepareDownloadEventArgs(PrepareDownloadContext context) {
            // The context may be null; it is stored without checks.
            _context = context;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the context.
        /// </summary>
        /// <value>The context.</value>
        public PrepareDownloadContext Context {
            get { return _context; }
        }

        #endregion

        /// <summary>
        /// Converts the event argument values into a string.
        /// </summary>
        /// <returns> <see cref="string"/> that represents this instance. </returns>
        public override string ToString() {
            // Uses the context's own ToString; a null context prints as "Context: ".
            return string.Format("Context: {0}", Context);
        }
    }
}
