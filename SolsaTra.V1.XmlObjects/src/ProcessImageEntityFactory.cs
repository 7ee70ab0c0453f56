/*
 * Supplies one shared factory for ProcessImageT entities, set up with two XML schemas embedded in
 * this assembly, a common one and the process image one, each tied to its own target namespace.
 */
using Norvatec.SyteVo.Misc.Utils;

namespace SolsaTra.V1.XmlObjects
{
    public class ProcessImageEntityFactory : EntityFactory<ProcessImageT>
    {
        private static ProcessImageEntityFactory _instance;

        /// <summary>
        /// Gets the singleton instance
        /// </summary>
        public static ProcessImageEntityFactory Instance
        {
            get 
            {
                // The factory is built lazily on the first read, and later reads return that same
                // instance.
                if (_instance == null)
                {
                    _instance = new ProcessImageEntityFactory();
                }
                return _instance;
            }
        }

        /// <summary>
        /// Private CTOR, sets the member <see cref="EntityFactory{T}.SchemaInfos"/> with all needed information.
        /// </summary>
        private ProcessImageEntityFactory()
        {
            var common = new SchemaInfo(System.Reflection.Assembly.GetExecutingAssembly(), "SolsaTra.V1.XmlObjects.Common.xsd", 
                "http://www.norvatec.de/sytevo/1.0/common");
            var processImageXsd = new SchemaInfo(System.Reflection.Assembly.GetExecutingAssembly(), "SolsaTra.V1.XmlObjects.ProcessImage.xsd",
                "http://www.norvatec.de/sytevo/1.0/processImage");
            // Both schemas go into one array with the common schema first, so the base factory
            // receives the full set together.
            SchemaInfos = new SchemaInfo[] { common, processImageXsd };
        }
    }
}
