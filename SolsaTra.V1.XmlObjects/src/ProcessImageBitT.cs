/*
 * One named bit of a process image byte. The bit number and tag name are attributes, and the
 * localized description is a child element.
 */
using System;

namespace SolsaTra.V1.XmlObjects
{
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.norvatec.de/sytevo/1.0/processImage")]
    public class ProcessImageBitT {

        private LocalizableTextT textField;

        private int bitField;

        private string tagNameField;

        /// <summary>
        /// With no XML attribute on it, this becomes a Text child element whose own entries are
        /// Text elements too, so the nesting reads Text inside Text.
        /// </summary>
        public LocalizableTextT Text {
            get {
                return this.textField;
            }
            set {
                this.textField = value;
            }
        }

        /// <summary>
        /// An int attribute: a Bit element without it reads as 0, and its range is not checked
        /// here.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int Bit {
            get {
                return this.bitField;
            }
            set {
                this.bitField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string TagName {
            get {
                return this.tagNameField;
            }
            set {
                this.tagNameField = value;
            }
        }
    }
}
