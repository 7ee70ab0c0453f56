/*
 * Root object of an ImportMappings XML document whose Mapping child elements are each read into an
 * XImportMapping.
 */
using System;

namespace Norvatec.SyteVo.FSTool.XmlObjects.Config
{
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlRootAttribute("ImportMappings", Namespace = "http://www.vendor.example/sytevo/1.0/typekeyversion", IsNullable = false)]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.vendor.example/sytevo/1.0/typekeyversion")]
    public class XImportMappings {

        private XImportMapping[] mappingField;

        /// <summary>
        /// Each entry becomes a flat, repeated Mapping child of the root instead of an item inside
        /// an extra wrapper element.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("Mapping")]
        public XImportMapping[] Mapping {
            get {
                return this.mappingField;
            }
            set {
                this.mappingField = value;
            }
        }
    }
}
