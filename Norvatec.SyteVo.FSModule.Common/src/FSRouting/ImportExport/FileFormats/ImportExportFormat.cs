namespace Norvatec.SyteVo.FSRouting.ImportExport.FileFormats
{
    /// <summary>File formats of the routing import/export.</summary>
    public enum ImportExportFormat
    {
        ExcelIndividualRouting,
        ExcelOverview
    }
}
