/*
 * Gives one lazily created factory for import/export configuration entities (XConfiguration),
 * whose private constructor sets the import/export schema as its single schema.
 */
using Norvatec.SyteVo.Misc.Utils;

namespace Norvatec.SyteVo.FSStation.XmlObjects
{
    /// <summary>
    /// Entity factory for the station import/export configuration files (<see cref="XConfiguration"/>).
    /// </summary>
    public sealed class ImportExportEntityFactory : EntityFactory<XConfiguration>
    {
        private static ImportExportEntityFactory _instance;
        public static ImportExportEntityFactory Instance
        {
            get
            {
                // Created on the first read of Instance and reused by every later read.
                if (_instance == null)
                {
                    _instance = new ImportExportEntityFactory();
                }
                return _instance;
            }
        }

        private ImportExportEntityFactory()
        {
            // Exactly one schema, the import/export one, is assigned here.
            SchemaInfos = new[]
                          {
                              EntitySchemas.ImportExport
                          };
        }
    }
}
