/*
 * The serialisable root "Element" in the elements namespace: the inherited UIInfo and TypeId plus
 * a list of sub-elements.
 */
using System;
using System.Xml.Serialization;

namespace Norvatec.SyteVo.FSStation.XmlObjects
{
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlRootAttribute("Element", Namespace = "http://www.norvatec.de/sytevo/1.0/elements", IsNullable = false)]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.norvatec.de/sytevo/1.0/elements")]
    public class XElement : XBaseNormalElement {

        private XSubElement[] subElementField;

        public XElement() {
        }

        /// <summary>
        /// Each array entry is written as its own SubElement child with no wrapping element; a null
        /// array writes none, and reading a document without them leaves the array null.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("SubElement")]
        public XSubElement[] SubElement {
            get {
                return this.subElementField;
            }
            set {
                this.subElementField = value;
            }
        }
    }
}
