/*
 * Supplies one shared factory for NorvatecElementModifiableInfoT entities, built on first use and
 * set up with a single schema entry.
 */
using Norvatec.SyteVo.Misc.Utils;

namespace Norvatec.SyteVo.FSStation.XmlObjects
{
    public sealed class NorvatecElementModifiableInfoEntityFactory : EntityFactory<NorvatecElementModifiableInfoT>
    {
        private static NorvatecElementModifiableInfoEntityFactory _instance;
        public static NorvatecElementModifiableInfoEntityFactory Instance
        {
            get
            {
                // The instance is created on the first read of Instance and returned on later
                // reads.
                if (_instance == null)
                {
                    _instance = new NorvatecElementModifiableInfoEntityFactory();
                }
                return _instance;
            }
        }

        /// <summary>
        /// Private, so callers can only get the factory through Instance.
        /// </summary>
        private NorvatecElementModifiableInfoEntityFactory()
        {
            SchemaInfos = new[]
                          {
                              EntitySchemas.NorvatecElementModifiableInfo
                          };
        }
    }
}
