using SolsaTra.V1.Module.Online;

namespace SolsaTra.V1.Report
{
    /// <summary>
    /// Produces the report comparing station logic with the logic about to be downloaded.
    /// </summary>
    public interface IUploadAndCompareReport
    {
        /// <summary>
        /// Refers back to the provider that owns this report; it is settable so the two can be
        /// linked after both exist.
        /// </summary>
        IDocumentationProvider DocumentationProvider { get; set; }

        /// <summary>
        /// Creates a report about what has changed comparing the station's logic with the logic being downloaded
        /// to the head. Does an upload if the we're in online mode, but the logic hasn't been uploaded yet. If we're 
        /// not online or the upload has already been done an upload won't occur.
        /// </summary>
        /// <param name="createPdfFile">If set to true a PdfFile will be created and returned.</param>
        /// <param name="progressWindow">Window to display progress on creating report.</param>
        /// <remarks>
        /// This function will throw an exception if the there's no online head.
        /// </remarks>
        /// <returns>Documentation object representing the report created.
        /// NULL when no messages result from comparing.</returns>
        ReportResult CreateUploadAndCompareReport(bool createPdfFile, object progressWindow);
    }
}
