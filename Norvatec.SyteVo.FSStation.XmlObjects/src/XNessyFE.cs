/*
 * XML-serialisable record in the import/export file namespace that describes one function entry.
 * Its Name, FunctionId and major and minor version are attributes, and its parameters are repeated
 * child elements.
 */
using System;
using System.Xml.Serialization;

namespace Norvatec.SyteVo.FSStation.XmlObjects
{
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.norvatec.de/sytevo/1.0/ImportExportFileSchema.xsd")]
    public class XNessyFE {

        private XImExParameter[] parameterField;

        private string nameField;

        /// <summary>
        /// As a ushort, the attribute must lie in 0–65535, or reading the document fails.
        /// </summary>
        private ushort functionIdField;

        /// <summary>
        /// Major and minor versions are bytes, so each attribute must lie in 0–255.
        /// </summary>
        private byte majorVersionField;

        private byte minorVersionField;

        public XNessyFE() {
        }

        /// <summary>
        /// Parameters appear as repeated Parameter children with no wrapper; a null array writes
        /// none, and a document without them reads back as null.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("Parameter")]
        public XImExParameter[] Parameter {
            get {
                return this.parameterField;
            }
            set {
                this.parameterField = value;
            }
        }

        /// <summary>
        /// A null Name is left out of the written attribute list.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public ushort FunctionId {
            get {
                return this.functionIdField;
            }
            set {
                this.functionIdField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public byte MajorVersion {
            get {
                return this.majorVersionField;
            }
            set {
                this.majorVersionField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public byte MinorVersion {
            get {
                return this.minorVersionField;
            }
            set {
                this.minorVersionField = value;
            }
        }
    }
}
