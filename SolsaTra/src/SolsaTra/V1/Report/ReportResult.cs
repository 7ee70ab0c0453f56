using System;
using System.Diagnostics.CodeAnalysis;

namespace SolsaTra.V1.Report {
    /// <summary>
    /// A container to hold result from report generation.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1710:IdentifiersShouldHaveCorrectSuffix")]
    public class ReportResult {
        private readonly string _htmlReport;
        private readonly string _pdfFile;
        private readonly string _xmlReport;

        /// <summary>
        /// Gets the generated HTML report.
        /// </summary>
        public string HtmlReport {
            get {
                return _htmlReport;
            }
        }

        /// <summary>
        /// Gets the generated PDF file.
        /// </summary>
        public string PdfFile {
            get {
                return _pdfFile;
            }
        }

        /// <summary>
        /// Gets the generated XML report.
        /// </summary>
        public string XmlReport {
            get {
                return _xmlReport;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ReportResult"/> class.
        /// </summary>
        /// <param name="htmlReport">The generated HTML report.</param>
        /// <param name="xmlReport">The generated XML report.</param>
        /// <param name="pdfFile">The generated PDF file.</param>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "2")]
        public ReportResult(string htmlReport, string xmlReport, string pdfFile) {
            // Stored as given with no checks; any of the three may be null.
            _htmlReport = htmlReport;
            _pdfFile = pdfFile;
            _xmlReport = xmlReport;
        }

        /// <summary>
        /// Returns a <see cref="System.String"/> that represents the current <see cref="ReportResult"/>.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String"/> that represents the current <see cref="ReportResult"/>.
        /// </returns>
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters")]
        public override string ToString() {
            // Returns the HTML text itself, which may be long or null.
            return HtmlReport;
        }
    }
}
