/*
 * Carries a gateway's routing import and export settings as read-only values set once in the
 * constructor: a name, the array of offered formats and the default format.
 */
using Norvatec.SyteVo.FSRouting.ImportExport.FileFormats;

namespace Norvatec.SyteVo.FSModule.Common.Routing
{
    /// <summary>How a gateway's routings are imported and exported.</summary>
    public sealed class ImportExportSettings
    {
        public ImportExportSettings(string name, ImportExportFormat[] formats, ImportExportFormat defaultFormat)
        {
            Name = name;
            Formats = formats;
            DefaultFormat = defaultFormat;
        }

        public string Name { get; }
        public ImportExportFormat[] Formats { get; }
        public ImportExportFormat DefaultFormat { get; }
    }
}
