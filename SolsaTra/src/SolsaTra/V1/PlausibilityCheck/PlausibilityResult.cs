using System.Diagnostics;

namespace SolsaTra.V1.PlausibilityCheck {
    /// <summary>
    /// Result of a plausibility check encapsulated for a specific module or device.
    /// </summary>
    public class PlausibilityResult {
        /// <summary>
        /// All four fields start at their defaults (null strings and context, default state) until
        /// set; the setters accept any value unchecked.
        /// </summary>
        private string _description;
        private string _reportXml;
        private PlausibilityState _state;
        private object _resultContext;

        /// <summary>
        /// Gets/sets a generic description which is the same as of the property <see cref="ModuleRegenerationResult.HtmlReport"/>.
        /// </summary>
        public string Description {
            [DebuggerStepThrough]
            get {
                return _description;
            }
            [DebuggerStepThrough]
            set {
                _description = value;
            }
        }

        /// <summary>
        /// Gets/sets an Xml-document of type &lt;RegenerationReport&gt; with the result of the regeneration.
        /// </summary>
        public string ReportXml {
            [DebuggerStepThrough]
            get {
                return _reportXml;
            }
            [DebuggerStepThrough]
            set {
                _reportXml = value;
            }
        }

        /// <summary>
        /// Gets/sets the plausibility state of the device being checked.
        /// </summary>
        public PlausibilityState State {
            [DebuggerStepThrough]
            get {
                return _state;
            }
            [DebuggerStepThrough]
            set {
                _state = value;
            }
        }

        /// <summary>
        /// Should hold the context of the modules to be identified by the Cab component.
        /// This property is unused when plausibility check was successful.
        /// </summary>
        public object ResultContext {
            [DebuggerStepThrough]
            get {
                return _resultContext;
            }
            [DebuggerStepThrough]
            set {
                // Kept as given; nothing in this class reads or interprets it.
                _resultContext = value;
            }
        }

        /// <summary>
        /// Converts the event argument pair to a string representation.
        /// </summary>
        /// <returns> <see cref="string"/> that represents this instance. </returns>
        public override string ToString() {
            // A null description prints as empty, e.g. the state followed by " - " and nothing.
            return string.Format("{0} - {1}", this.State, this.Description);
        }
    }
}
