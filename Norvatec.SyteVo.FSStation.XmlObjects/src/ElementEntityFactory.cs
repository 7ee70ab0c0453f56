/*
 * Converts XBaseElement objects to and from XML strings for the EntityFactory base class, which
 * works with the common, element and channel-parameter schemas. Serializing uses a serializer
 * built for the object's runtime type. Deserializing tries a fixed list of concrete element
 * serializers and takes the first one that accepts the document's root element. One lazily created
 * instance is shared by all callers.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Globalization;
using Norvatec.SyteVo.Misc.Utils;
namespace Norvatec.SyteVo.FSStation.XmlObjects {
    public class ElementEntityFactory : EntityFactory<XBaseElement> {
        private static ElementEntityFactory _instance;
        public static ElementEntityFactory Instance {
            get{
                if(_instance == null){
                    // Created on first access of Instance and reused after that.
                    _instance = new ElementEntityFactory();
                }
                return _instance;
            }
        }
        private ElementEntityFactory() {
            SchemaInfos = new SchemaInfo[] { EntitySchemas.Common, EntitySchemas.Element, EntitySchemas.ChannelParameters };
        }

        protected override String Serialize(XBaseElement data) {
            // Using the runtime type rather than XBaseElement writes a derived element with its
            // own root name and fields.
            XmlSerializer serializer = XmlSerializerCreator.Create(data.GetType());
            // Invariant culture keeps number and date text the same on every machine locale.
            using (StringWriter str = new StringWriter(CultureInfo.InvariantCulture)) {
                serializer.Serialize(str, data);
                return str.ToString();
            }
        }

        protected override XBaseElement Deserialize(string xml) {
            XmlSerializer[] serializers = new XmlSerializer[] { 
                    XmlSerializerCreator.Create<XElement>(),
                    XmlSerializerCreator.Create<XFlexiLoopElement>(), 
                    XmlSerializerCreator.Create<XFlexiLineElement>(),
                    XmlSerializerCreator.Create<XSdlElement>() };
            XmlReader reader = XmlReader.Create(new StringReader(xml));
            // The first match wins, so order matters. CanDeserialize compares the root element
            // name and namespace. A root of SdlElement is accepted only by the last serializer.
            foreach (XmlSerializer serializer in serializers) {
                if (serializer.CanDeserialize(reader)) {
                    return (XBaseElement)serializer.Deserialize(reader);
                }
            }
            // Null means no listed element type matched the root.
            return null;
        }
    }
}
