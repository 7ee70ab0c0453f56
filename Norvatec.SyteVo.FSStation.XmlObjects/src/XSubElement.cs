/*
 * Serialisable description of one sub-element of an XElement: localisable title and subtitle, an
 * image, and attributes for mode, switchable test output, discrepancy time, type id and
 * config-page visibility. Two optional attributes follow XmlSerializer's Specified pattern. The
 * attribute is written only while its Specified flag is true, and reading sets the flag when the
 * attribute is present. ConfigPageVisible starts as true in the constructor and is marked with
 * DefaultValue(true), so it is written only when false and an absent attribute reads back as true.
 */
using System;
using System.Xml.Serialization;

namespace Norvatec.SyteVo.FSStation.XmlObjects
{
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.norvatec.de/sytevo/1.0/elements")]
    public class XSubElement {

        private XLocalizableText titleField;

        private XLocalizableText subtitleField;

        private XImage imageField;

        private XMode modeField;

        private XSwitchableTestOutputValue switchableTestOutputField;

        /// <summary>
        /// Paired with SwitchableTestOutput; it decides whether that attribute is written at all.
        /// </summary>
        private bool switchableTestOutputFieldSpecified;

        private int discrepancyTimeField;

        /// <summary>
        /// Paired with DiscrepancyTime in the same way.
        /// </summary>
        private bool discrepancyTimeFieldSpecified;

        private int typeIdField;

        private bool configPageVisibleField;

        public XSubElement() {
            // Matches DefaultValue(true): XmlSerializer does not apply that default when reading,
            // so without this line an omitted attribute would read back as false.
            this.configPageVisibleField = true;
        }

        public XLocalizableText Title {
            get {
                return this.titleField;
            }
            set {
                this.titleField = value;
            }
        }

        public XLocalizableText Subtitle {
            get {
                return this.subtitleField;
            }
            set {
                this.subtitleField = value;
            }
        }

        public XImage Image {
            get {
                return this.imageField;
            }
            set {
                this.imageField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public XMode Mode {
            get {
                return this.modeField;
            }
            set {
                this.modeField = value;
            }
        }

        /// <summary>
        /// An enum attribute, written as the name of its enum member.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public XSwitchableTestOutputValue SwitchableTestOutput {
            get {
                return this.switchableTestOutputField;
            }
            set {
                this.switchableTestOutputField = value;
            }
        }

        /// <summary>
        /// Not serialised itself; after assigning SwitchableTestOutput a caller must set this to
        /// true, or the value is dropped on writing.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool SwitchableTestOutputSpecified {
            get {
                return this.switchableTestOutputFieldSpecified;
            }
            set {
                this.switchableTestOutputFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int DiscrepancyTime {
            get {
                return this.discrepancyTimeField;
            }
            set {
                this.discrepancyTimeField = value;
            }
        }

        /// <summary>
        /// Same rule as SwitchableTestOutputSpecified: DiscrepancyTime is written only while this
        /// is true.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DiscrepancyTimeSpecified {
            get {
                return this.discrepancyTimeFieldSpecified;
            }
            set {
                this.discrepancyTimeFieldSpecified = value;
            }
        }

        /// <summary>
        /// The sub-element's own type id; XSubElement does not derive from XBaseElement, so it is
        /// separate from the parent element's TypeId.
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

        /// <summary>
        /// XmlSerializer leaves the attribute out whenever the value equals this default.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool ConfigPageVisible {
            get {
                return this.configPageVisibleField;
            }
            set {
                this.configPageVisibleField = value;
            }
        }
    }
}
