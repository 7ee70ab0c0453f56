/*
 * Root object of the XML module catalogue: XmlSerializer reads a FdtModuleCatalog element into it
 * and writes it back, holding the catalogue's device descriptions in one array.
 */
using System;

namespace SolsaTra.V1.XmlObjects
{
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlRootAttribute("FdtModuleCatalog", Namespace = "http://www.norvatec.de/sytevo/1.0/fdtmodulecatalog", IsNullable = false)]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.norvatec.de/sytevo/1.0/fdtmodulecatalog")]
    public class FdtModuleCatalog {

        private FdtModuleCatalogDevice[] devicesField;

        /// <summary>
        /// XmlArrayItem turns this into a Devices wrapper element with one Device child per entry;
        /// with no Devices element on read, the array stays null.
        /// </summary>
        [System.Xml.Serialization.XmlArrayItemAttribute("Device", IsNullable = false)]
        public FdtModuleCatalogDevice[] Devices {
            get {
                return this.devicesField;
            }
            set {
                this.devicesField = value;
            }
        }
    }
}
