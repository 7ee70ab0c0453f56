/*
 * Holds one shared factory for import mapping entities, created lazily through Instance and reused
 * after that. Its private constructor registers a single schema found in this assembly.
 */
using System.Reflection;
using Norvatec.SyteVo.Misc.Utils;
using Norvatec.SyteVo.FSTool.XmlObjects.Config;

namespace Norvatec.SyteVo.FSTool.XmlObjects.Import
{
    /// <summary>
    /// Entity factory for the sytevo xml import mapping files
    /// </summary>
    public class ImportMappingEntityFactory : EntityFactory<XImportMappings>
    {
        private static ImportMappingEntityFactory _instance = null;

        public static ImportMappingEntityFactory Instance
        {
            get
            {
                // The factory is built on the first read only, so every later read returns that
                // same object.
                if (_instance == null)
                {
                    _instance = new ImportMappingEntityFactory();
                }

                return _instance;
            }
        }

        private ImportMappingEntityFactory()
        {

            SchemaInfo schemaInfo = new SchemaInfo(
                    Assembly.GetExecutingAssembly(),
                    "Norvatec.SyteVo.FSTool.XmlObjects.Import.ImportMapping.xsd",
                    "http://www.vendor.example/sytevo/1.0/typekeyversion");

            // Sets the inherited schema list to exactly this one schema.
            this.SchemaInfos = new SchemaInfo[] { schemaInfo };

        }
    }
}
