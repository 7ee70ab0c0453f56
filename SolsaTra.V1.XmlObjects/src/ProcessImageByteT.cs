/*
 * One byte of a process image at an offset, listing the bits that carry a meaning as repeated Bit
 * elements.
 */
using System;

namespace SolsaTra.V1.XmlObjects
{
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.norvatec.de/sytevo/1.0/processImage")]
    public class ProcessImageByteT {

        private ProcessImageBitT[] bitField;

        private string sourceTypeField;

        private int offsetField;

        /// <summary>
        /// Bit elements repeat directly inside the Byte element with no wrapper, in document order.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("Bit")]
        public ProcessImageBitT[] Bit {
            get {
                return this.bitField;
            }
            set {
                this.bitField = value;
            }
        }

        /// <summary>
        /// Free text with no set of allowed values enforced here.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string SourceType {
            get {
                return this.sourceTypeField;
            }
            set {
                this.sourceTypeField = value;
            }
        }

        /// <summary>
        /// An int attribute, so a Byte without one reads as offset 0; this class does not check
        /// that offsets are unique.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int Offset {
            get {
                return this.offsetField;
            }
            set {
                this.offsetField = value;
            }
        }
    }
}
