/*
 * Bundles one report's cover information, its documentation sources and the upload-and-compare
 * report.
 */
using System.Collections.Generic;

namespace SolsaTra.V1.Report
{
    public interface IDocumentationProvider
    {
        CoverInfo CoverInfo { get; }

        IEnumerable<IDocumentation> Documentations { get; }

        IUploadAndCompareReport UploadAndCompareReport { get; }
    }
}
