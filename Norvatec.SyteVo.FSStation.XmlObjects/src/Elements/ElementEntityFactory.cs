/*
 * Converts element entities to and from XML text through one lazily created shared factory that
 * works with the common, element and channel-parameter schemas. Serialize writes each object using
 * its runtime type. Deserialize tries the ElementT and then the SdlElementT serializer on the root
 * element.
 */
using System;
using Norvatec.SyteVo.Misc.Utils;
using System.Xml.Serialization;
using System.IO;
using System.Xml;
using System.Globalization;

namespace Norvatec.SyteVo.FSStation.XmlObjects.Elements
{
    /// <summary>
    /// Factory class for entities related to Elements.
    /// </summary>
    public class ElementEntityFactory : EntityFactory<GenericElementT>
    {
        private static ElementEntityFactory _instance;
        /// <summary>
        /// Returns singleton instance of <see cref="ElementEntityFactory"/>
        /// </summary>
        public static ElementEntityFactory Instance
        {
            get
            {
                // The instance is created on the first access only.
                if (_instance == null)
                {
                    _instance = new ElementEntityFactory();
                }
                return _instance;
            }
        }

        private ElementEntityFactory()
        {
            SchemaInfos = new SchemaInfo[] {
                EntitySchemas.Common,
                EntitySchemas.Element,
                EntitySchemas.ChannelParameters
            };
        }

        /// <inheritdoc />
        protected override String Serialize(GenericElementT data)
        {
            // The runtime type is used, so an SdlElementT is written with its own serializer. A
            // null data value throws here.
            XmlSerializer serializer = XmlSerializerCreator.Create(data.GetType());

            using (StringWriter textWriter = new StringWriter(CultureInfo.InvariantCulture))
            {
                serializer.Serialize(textWriter, data);
                // StringWriter reports UTF-16, so the XML declaration names that encoding.
                return textWriter.ToString();
            }
        }

        /// <inheritdoc />
        protected override GenericElementT Deserialize(String xml)
        {
            XmlSerializer[] serializers = new XmlSerializer[] {
                XmlSerializerCreator.Create<ElementT>(),
                XmlSerializerCreator.Create<SdlElementT>()
            };

            // Both serializers share this one reader. CanDeserialize only inspects the root
            // element, so the next serializer still sees it.
            XmlReader reader = XmlReader.Create(new StringReader(xml));
            foreach (XmlSerializer serializer in serializers)
            {
                if (serializer.CanDeserialize(reader))
                {
                    return (GenericElementT)serializer.Deserialize(reader);
                }
            }
            // Null is returned when the root element matches neither type.
            return null;
        }
    }
}
