using System.Diagnostics;

namespace SolsaTra.V1.PlausibilityCheck {
	/// <summary>
    /// Options notified in event <see cref="IStationCab.PlausibilityStarting"/>.
	/// </summary>
	public class PlausibilityOptions {
		/// <summary>
		/// Null unless the two-argument constructor supplied a context.
		/// </summary>
		private readonly object _context;
		/// <summary>
		/// Fixed at construction; there is no setter, so the options cannot change once handed out.
		/// </summary>
		private readonly bool _retrieveReportXml;

        /// <summary>
        /// Gets the context of the performed plausibility check in case no resolve is required.
        /// </summary>
        public object Context {
            [DebuggerStepThrough]
            get {
                return _context;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the type of the regeneration report is returned as Xml-document in the event 
        /// <see cref="IStationCab.PlausibilityDone"/> since the property <see cref="PlausibilityResult.ReportXml"/> has been set.
        /// </summary>
        public bool RetrieveReportXml {
			[DebuggerStepThrough]
            get {
                return _retrieveReportXml;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PlausibilityOptions"/> class.
        /// </summary>
        /// <param name="retrieveReportXml">
        /// <strong>True</strong> if the xml-code for the regeneration report should be retrieved within the event <see cref="IStationCab.PlausibilityDone"/>; 
        /// otherwise <strong>False</strong>.
        /// </param>
        public PlausibilityOptions(bool retrieveReportXml) {
            _retrieveReportXml = retrieveReportXml;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PlausibilityOptions"/> class.
        /// </summary>
        /// <param name="retrieveReportXml">
        /// <strong>True</strong> if the xml-code for the regeneration report should be saved to <see cref="PlausibilityResult.ReportXml"/> 
        /// within the event <see cref="IStationCab.PlausibilityDone"/>; otherwise <strong>False</strong>.
        /// </param>
        /// <param name="context">
        /// Context to be returned within the plausibility-result in case no resolve is required.
        /// </param>
        public PlausibilityOptions(bool retrieveReportXml, object context) {
            _retrieveReportXml = retrieveReportXml;
            // The context object is kept as passed, null included, and is handed back through the
            // result when no resolve is required.
            _context = context;
        }

        /// <summary>
        /// Converts the event argument pair to a string representation.
        /// </summary>
        /// <returns> <see cref="string"/> that represents this instance. </returns>
        public override string ToString() {
			// The text reflects only RetrieveReportXml; the context is not shown.
			if (!this.RetrieveReportXml) {
				return "Don't retrieve report XML";
			}

			return "Retrieve report XML";
		}
	}
}
