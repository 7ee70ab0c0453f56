/*
 * Describes one catalogue device for XmlSerializer. Three repeated lists are written as wrapper
 * elements with one child element per entry, and three strings become attributes of the Device
 * element. An FdtChannel entry names its bus category only by a string, so matching channels to
 * BusCategories is left to whoever reads the object. Nothing here checks any value.
 */
using System;

namespace SolsaTra.V1.XmlObjects
{
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.norvatec.de/sytevo/1.0/fdtmodulecatalog")]
    public class FdtModuleCatalogDevice {

        private FdtModuleCatalogDeviceBusCategory[] busCategoriesField;

        private FdtModuleCatalogDeviceSupportedLanguage[] supportedLanguagesField;

        private FdtModuleCatalogDeviceFdtChannel[] fdtChannelsField;

        private string nameField;

        private string iconField;

        private string versionField;

        /// <summary>
        /// Written as a BusCategories element with one BusCategory child per entry;
        /// SupportedLanguages and FdtChannels below follow the same wrapper pattern with their own
        /// item names.
        /// </summary>
        [System.Xml.Serialization.XmlArrayItemAttribute("BusCategory", IsNullable = false)]
        public FdtModuleCatalogDeviceBusCategory[] BusCategories {
            get {
                return this.busCategoriesField;
            }
            set {
                this.busCategoriesField = value;
            }
        }

        [System.Xml.Serialization.XmlArrayItemAttribute("SupportedLanguage", IsNullable = false)]
        public FdtModuleCatalogDeviceSupportedLanguage[] SupportedLanguages {
            get {
                return this.supportedLanguagesField;
            }
            set {
                this.supportedLanguagesField = value;
            }
        }

        /// <summary>
        /// Each channel entry carries its own BusCategory string, so a device can list channels of
        /// different categories.
        /// </summary>
        [System.Xml.Serialization.XmlArrayItemAttribute("FdtChannel", IsNullable = false)]
        public FdtModuleCatalogDeviceFdtChannel[] FdtChannels {
            get {
                return this.fdtChannelsField;
            }
            set {
                this.fdtChannelsField = value;
            }
        }

        /// <summary>
        /// XmlSerializer leaves out a null attribute string on write, and an attribute missing from
        /// the XML leaves the property null on read; Icon and Version behave the same.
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
        public string Icon {
            get {
                return this.iconField;
            }
            set {
                this.iconField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Version {
            get {
                return this.versionField;
            }
            set {
                this.versionField = value;
            }
        }
    }
}
