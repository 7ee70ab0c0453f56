/*
 * XML-serializable record of one import mapping, carried as four string attributes: a type key and
 * version, and a target type key and version. Each property plainly wraps its backing field with
 * no checks or conversion, so an attribute that is absent from the XML leaves its property null.
 */
using System;

namespace Norvatec.SyteVo.FSTool.XmlObjects.Config
{
    /// <summary>
    /// The XML namespace matches that of XImportMappings, so Mapping elements under an
    /// ImportMappings root deserialize into this class.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.vendor.example/sytevo/1.0/typekeyversion")]
    public class XImportMapping {

        private string typeKeyField;

        private string versionField;

        private string targetTypeKeyField;

        private string targetVersionField;

        /// <summary>
        /// Written as an XML attribute named after the property, not as a child element.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string TypeKey {
            get {
                return this.typeKeyField;
            }
            set {
                this.typeKeyField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Version {
            get {
                return this.versionField;
            }
            set {
                this.versionField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string TargetTypeKey {
            get {
                return this.targetTypeKeyField;
            }
            set {
                this.targetTypeKeyField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string TargetVersion {
            get {
                return this.targetVersionField;
            }
            set {
                this.targetVersionField = value;
            }
        }
    }
}
