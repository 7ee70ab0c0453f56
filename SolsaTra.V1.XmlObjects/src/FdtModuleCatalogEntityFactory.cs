/*
 * Supplies one shared factory for FdtModuleCatalog entities, set up with a single XML schema that
 * is embedded in this assembly and tied to its target namespace; the private constructor fills
 * SchemaInfos, so every caller going through Instance gets that configuration.
 */
using Norvatec.SyteVo.Misc.Utils;

namespace SolsaTra.V1.XmlObjects
{
    public class FdtModuleCatalogEntityFactory : EntityFactory<FdtModuleCatalog>
    {
        private static FdtModuleCatalogEntityFactory _instance;

        /// <summary>
        /// Gets the singleton instance
        /// </summary>
        public static FdtModuleCatalogEntityFactory Instance
        {
            get 
            {
                // The factory is created on the first read, and later reads return the same
                // object, so the schema setup runs only once.
                if (_instance == null)
                {
                    _instance = new FdtModuleCatalogEntityFactory();
                }
                return _instance;
            }
        }

        /// <summary>
        /// Private CTOR, sets the member <see cref="EntityFactory{T}.SchemaInfos"/> with all needed information.
        /// </summary>
        private FdtModuleCatalogEntityFactory()
        {
            var xsdInfo = new SchemaInfo(System.Reflection.Assembly.GetExecutingAssembly(), "SolsaTra.V1.XmlObjects.FdtModuleCatalog.xsd", "http://www.norvatec.de/sytevo/1.0/fdtmodulecatalog");
            SchemaInfos = new SchemaInfo[] { xsdInfo };
        }
    }
}
