/*
 * One channel of a catalogue device, written as an FdtChannel element with Name and BusCategory
 * attributes.
 */
using System;

namespace SolsaTra.V1.XmlObjects
{
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.norvatec.de/sytevo/1.0/fdtmodulecatalog")]
    public class FdtModuleCatalogDeviceFdtChannel {

        private string nameField;

        private string busCategoryField;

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
        /// A plain string; nothing in this class ties it to an entry of the device's BusCategories
        /// list.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string BusCategory {
            get {
                return this.busCategoryField;
            }
            set {
                this.busCategoryField = value;
            }
        }
    }
}
