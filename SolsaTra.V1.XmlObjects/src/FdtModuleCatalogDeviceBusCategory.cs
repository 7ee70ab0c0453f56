/*
 * One bus category of a catalogue device, held entirely in three string attributes of a
 * BusCategory element; the class itself parses and checks none of them.
 */
using System;

namespace SolsaTra.V1.XmlObjects
{
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.norvatec.de/sytevo/1.0/fdtmodulecatalog")]
    public class FdtModuleCatalogDeviceBusCategory {

        private string guidField;

        private string nameField;

        private string communicationTypeField;

        /// <summary>
        /// Kept as a string, so the text passes through exactly as the XML gives it, with no check
        /// of its GUID format.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Guid {
            get {
                return this.guidField;
            }
            set {
                this.guidField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }

        /// <summary>
        /// Free text; no set of allowed values is enforced here.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string CommunicationType {
            get {
                return this.communicationTypeField;
            }
            set {
                this.communicationTypeField = value;
            }
        }
    }
}
