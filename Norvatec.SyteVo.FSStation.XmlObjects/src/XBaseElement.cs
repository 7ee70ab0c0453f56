/*
 * Abstract XML-serialisable base for element descriptions in the elements namespace. It carries a
 * UIInfo child element and a TypeId attribute that every derived element class inherits.
 */
using System;
using System.Xml.Serialization;

namespace Norvatec.SyteVo.FSStation.XmlObjects
{
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.norvatec.de/sytevo/1.0/elements")]
    public abstract class XBaseElement {

        private XUIInfo uIInfoField;

        private int typeIdField;

        /// <summary>
        /// Without an attribute marker, XmlSerializer writes this as a child element; a null value
        /// is left out.
        /// </summary>
        public XUIInfo UIInfo {
            get {
                return this.uIInfoField;
            }
            set {
                this.uIInfoField = value;
            }
        }

        /// <summary>
        /// As a value-type attribute, TypeId is always written, 0 included.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int TypeId {
            get {
                return this.typeIdField;
            }
            set {
                this.typeIdField = value;
            }
        }
    }
}
