/*
 * Describes the XSD files embedded in this assembly, pairing each manifest resource name with its
 * target namespace. Each property builds a new SchemaInfo on every access, so callers never share
 * an instance. ElementEntityFactory uses Common, Element and ChannelParameters.
 */
using System.Reflection;
using System.Xml.Schema;
using Norvatec.SyteVo.Misc.Utils;

namespace Norvatec.SyteVo.FSStation.XmlObjects {
    public static class EntitySchemas {
        public static SchemaInfo Common {
            get {
                // GetExecutingAssembly resolves to this assembly because the getter runs here. The
                // resource name must match a file embedded in it.
                return new SchemaInfo(
                    Assembly.GetExecutingAssembly(),
                    "Norvatec.SyteVo.FSStation.XmlObjects.Common.xsd",
                    "http://www.norvatec.de/sytevo/1.0/common"
                );
            }
        }
        public static SchemaInfo ChannelParameters {
            get {
                return new SchemaInfo(
                    Assembly.GetExecutingAssembly(),
                    "Norvatec.SyteVo.FSStation.XmlObjects.ChannelParameters.xsd",
                    "http://www.norvatec.de/sytevo/1.0/channelParameters"
                );
            }
        }
        public static SchemaInfo Element {
            get {
                return new SchemaInfo(
                    Assembly.GetExecutingAssembly(),
                    "Norvatec.SyteVo.FSStation.XmlObjects.Element.xsd",
                    "http://www.norvatec.de/sytevo/1.0/elements"
                );
            }
        }
        public static SchemaInfo NorvatecElementModifiableInfo {
            get {
                return new SchemaInfo(
                    Assembly.GetExecutingAssembly(),
                    "Norvatec.SyteVo.FSStation.XmlObjects.NorvatecElementModifiableInfo.xsd",
                    "http://www.norvatec.de/sytevo/1.0/norvatecElementModifiableInfo"
                );
            }
        }
        public static SchemaInfo ImportExport {
            get {
                // Unlike the others, this namespace ends in ".xsd". It must stay identical to the
                // namespace on XConfiguration's XmlType and XmlRoot attributes, or serialized
                // configurations will not validate against it.
                return new SchemaInfo(
                    Assembly.GetExecutingAssembly(),
                    "Norvatec.SyteVo.FSStation.XmlObjects.ImportExportFileSchema.xsd",
                    "http://www.norvatec.de/sytevo/1.0/ImportExportFileSchema.xsd"
                );
            }
        }
    }
}
