/*
 * One language a catalogue device supports, given as a numeric Lcid attribute.
 */
using System;

namespace SolsaTra.V1.XmlObjects
{
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.norvatec.de/sytevo/1.0/fdtmodulecatalog")]
    public class FdtModuleCatalogDeviceSupportedLanguage {

        /// <summary>
        /// Because it is an int, it is always written, and an element without an Lcid attribute
        /// reads as 0.
        /// </summary>
        private int lcidField;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int Lcid {
            get {
                return this.lcidField;
            }
            set {
                this.lcidField = value;
            }
        }
    }
}
