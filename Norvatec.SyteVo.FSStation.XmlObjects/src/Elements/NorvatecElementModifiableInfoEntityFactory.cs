namespace Norvatec.SyteVo.FSStation.XmlObjects.Elements
{
    using Misc.Utils;

    /// <summary>
    ///     The Entity Factory to read and write a "NorvatecElementModifiableInfo" XML file.
    /// </summary>
    public sealed class NorvatecElementModifiableInfoEntityFactory : EntityFactory<NorvatecElementModifiableInfoT>
    {
        /// <summary>
        ///     Single instance for this class.
        /// </summary>
        private static NorvatecElementModifiableInfoEntityFactory _instance;

        /// <summary>
        ///     Singleton for this class.
        /// </summary>
        public static NorvatecElementModifiableInfoEntityFactory Instance
        {
            get
            {
                // Created on first access; every later access returns the same instance, so all
                // callers share one factory.
                if (_instance == null)
                {
                    _instance = new NorvatecElementModifiableInfoEntityFactory();
                }

                return _instance;
            }
        }

        /// <summary>
        ///     Add schema infos.
        /// </summary>
        private NorvatecElementModifiableInfoEntityFactory()
        {
            // The only schema this factory carries, so files it reads or writes are checked
            // against the NorvatecElementModifiableInfo schema alone.
            SchemaInfos = new[] { EntitySchemas.NorvatecElementModifiableInfo };
        }
    }
}
