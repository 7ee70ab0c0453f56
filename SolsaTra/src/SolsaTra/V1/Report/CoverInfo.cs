/*
 * Holds the values printed on a report's front page as five read-write properties. Each property
 * is backed by a private field, and the setters do no validation. Callers may set the properties
 * in any order, and any property left unset keeps its field default.
 */
using System.Diagnostics.CodeAnalysis;

namespace SolsaTra.V1.Report {
    /// <summary>
    /// Class containing information that should be printed on the front page of a report.
    /// </summary>
    [SuppressMessage("Microsoft.Performance", "CA1812:AvoidUninstantiatedInternalClasses")]
    public class CoverInfo {
        /// <inheritdoc />
        public string ApplicationName {
            get {
                return _applicationName;
            }
            set {
                // A null is stored as given, replacing the empty-string default.
                _applicationName = value;
            }
        }

        /// <inheritdoc />
        public System.Nullable<System.DateTime> ConfigurationDate {
            get {
                return _configurationDate;
            }
            set {
                _configurationDate = value;
            }
        }

        /// <inheritdoc />
        public System.Nullable<long> DeviceCalculatedScid {
            // Unlike ToolCalculatedScid, this is nullable, so a missing device value stays
            // distinct from any number.
            get {
                return _deviceCalculatedScid;
            }
            set {
                _deviceCalculatedScid = value;
            }
        }

        /// <inheritdoc />
        public string LastNote {
            get {
                return _lastNote;
            }
            set {
                _lastNote = value;
            }
        }

        /// <inheritdoc />
        public long ToolCalculatedScid {
            get {
                return _toolCalculatedScid;
            }
            set {
                _toolCalculatedScid = value;
            }
        }

        #region Private Fields

        /// <summary>
        /// Starts as string.Empty rather than null, so reading before any set yields an empty
        /// string.
        /// </summary>
        private string _applicationName = string.Empty;
        private System.Nullable<System.DateTime> _configurationDate;
        private System.Nullable<long> _deviceCalculatedScid;
        private string _lastNote = string.Empty;
        /// <summary>
        /// Defaults to 0 when never set, which looks the same as a real value of 0.
        /// </summary>
        private long _toolCalculatedScid;

        #endregion Private Fields
    }
}
