/*
 * Selects which part of a documentation text is requested; Default is 0 and the others count up
 * from 1.
 */
namespace SolsaTra.V1.Report
{
    public enum DocumentationOption
    {
        Default = 0,
        ProjectSettingsNotes,
        BomDetail,
        GeneralInformation,
        Logic,
        Sdl,
        IO,
        Routing,
        Configuration,
        FlexiLink
    }
}
