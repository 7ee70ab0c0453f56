/*
 * Text in several cultures, in the common namespace; ProcessImageBitT uses it for a bit's
 * description.
 */
using System;

namespace SolsaTra.V1.XmlObjects
{
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.norvatec.de/sytevo/1.0/common")]
    public class LocalizableTextT {

        private LocalizableTextValueT[] textField;

        /// <summary>
        /// XmlElement rather than XmlArrayItem, so each entry is a Text element directly under the
        /// parent, with no wrapper element.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("Text")]
        public LocalizableTextValueT[] Text {
            get {
                return this.textField;
            }
            set {
                this.textField = value;
            }
        }
    }
}
