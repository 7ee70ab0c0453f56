/*
 * Sorts documentation sources by type. A caller can ask SupportsOption whether a source handles an
 * option and get its text for that option from GetDocumentation.
 */
namespace SolsaTra.V1.Report
{
    public enum DocumentationType
    {
        ProjectSettings,
        BOM,
        Diagnostics,
        Logic,
        Station,
        Head,
        Gateway,
        IOModule,
        Sdl,
        SpeedRelay,
        ModuleSummary,
    }

    public interface IDocumentation
    {
        string GetDocumentation(DocumentationOption option);

        bool SupportsOption(DocumentationOption option);

        DocumentationType Type { get; }
    }
}
