using System;
using System.Xml.Serialization;
using System.Diagnostics;
using SolsaTra.V1.Element;

namespace Norvatec.SyteVo.FSStation.XmlObjects {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.norvatec.de/sytevo/1.0/ImportExportFileSchema.xsd")]
    [System.Xml.Serialization.XmlRootAttribute("Configuration", Namespace="http://www.norvatec.de/sytevo/1.0/ImportExportFileSchema.xsd", IsNullable=false)]
    public class XConfiguration {

        private XImExModule[] moduleField;

        private string logicEditorConfigurationField;

        private string customizedElementsField;

        private string stationImageField;

        private XImExFlexiLinkPIBit[] flexiLinkPIBitField;

        private string customCpuConfigurationField;

        private XImExPlaceholder[] placeholderField;

        private string versionField;

        private string descriptionField;

        private string headRevisionField;

        [System.Xml.Serialization.XmlElementAttribute("Module")]
        public XImExModule[] Module {
            get {
                return this.moduleField;
            }
            set {
                this.moduleField = value;
            }
        }

        public string LogicEditorConfiguration {
            get {
                return this.logicEditorConfigurationField;
            }
            set {
                this.logicEditorConfigurationField = value;
            }
        }

        public string CustomizedElements {
            get {
                return this.customizedElementsField;
            }
            set {
                this.customizedElementsField = value;
            }
        }

        public string StationImage {
            get {
                return this.stationImageField;
            }
            set {
                this.stationImageField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("FlexiLinkPIBit")]
        public XImExFlexiLinkPIBit[] FlexiLinkPIBit {
            get {
                return this.flexiLinkPIBitField;
            }
            set {
                this.flexiLinkPIBitField = value;
            }
        }

        public string CustomCpuConfiguration {
            get {
                return this.customCpuConfigurationField;
            }
            set {
                this.customCpuConfigurationField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("Placeholder")]
        public XImExPlaceholder[] Placeholder {
            get {
                return this.placeholderField;
            }
            set {
                this.placeholderField = value;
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

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Description {
            get {
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string HeadRevision {
            get {
                return this.headRevisionField;
            }
            set {
                this.headRevisionField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.norvatec.de/sytevo/1.0/ImportExportFileSchema.xsd")]
    public class XImExModule {

        private XImExElement[] elementField;

        private string gatewayPart1ConfigurationField;

        private string gatewayPart2ConfigurationField;

        private string xTConfigurationField;

        private string uIConfigurationField;

        private string customConfigurationField;

        private int revisionField;

        private string moduleNameField;

        private string tagnameField;

        [System.Xml.Serialization.XmlElementAttribute("Element")]
        public XImExElement[] Element {
            get {
                return this.elementField;
            }
            set {
                this.elementField = value;
            }
        }

        public string GatewayPart1Configuration {
            get {
                return this.gatewayPart1ConfigurationField;
            }
            set {
                this.gatewayPart1ConfigurationField = value;
            }
        }

        public string GatewayPart2Configuration {
            get {
                return this.gatewayPart2ConfigurationField;
            }
            set {
                this.gatewayPart2ConfigurationField = value;
            }
        }

        public string XTConfiguration {
            get {
                return this.xTConfigurationField;
            }
            set {
                this.xTConfigurationField = value;
            }
        }

        public string UIConfiguration {
            get {
                return this.uIConfigurationField;
            }
            set {
                this.uIConfigurationField = value;
            }
        }

        public string CustomConfiguration {
            get {
                return this.customConfigurationField;
            }
            set {
                this.customConfigurationField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int Revision {
            get {
                return this.revisionField;
            }
            set {
                this.revisionField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ModuleName {
            get {
                return this.moduleNameField;
            }
            set {
                this.moduleNameField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Tagname {
            get {
                return this.tagnameField;
            }
            set {
                this.tagnameField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.norvatec.de/sytevo/1.0/ImportExportFileSchema.xsd")]
    public class XImExElement {

        private XImExSubElement[] subElementField;

        private string loopConfigurationField;

        private int typeIDField;

        private short internalIDField;

        private bool internalIDFieldSpecified;

        private string tagnameField;

        private int pieceCountField;

        private bool pieceCountFieldSpecified;

        private int loopAddressField;

        public XImExElement() {
            this.loopAddressField = -1;
        }
        [System.Xml.Serialization.XmlElementAttribute("SubElement")]
        public XImExSubElement[] SubElement {
            get {
                return this.subElementField;
            }
            set {
                this.subElementField = value;
            }
        }

        public string LoopConfiguration {
            get {
                return this.loopConfigurationField;
            }
            set {
                this.loopConfigurationField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int TypeID {
            get {
                return this.typeIDField;
            }
            set {
                this.typeIDField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public short InternalID {
            get {
                return this.internalIDField;
            }
            set {
                this.internalIDField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool InternalIDSpecified {
            get {
                return this.internalIDFieldSpecified;
            }
            set {
                this.internalIDFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Tagname {
            get {
                return this.tagnameField;
            }
            set {
                this.tagnameField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int PieceCount {
            get {
                return this.pieceCountField;
            }
            set {
                this.pieceCountField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool PieceCountSpecified {
            get {
                return this.pieceCountFieldSpecified;
            }
            set {
                this.pieceCountFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(-1)]
        public int LoopAddress {
            get {
                return this.loopAddressField;
            }
            set {
                this.loopAddressField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.norvatec.de/sytevo/1.0/ImportExportFileSchema.xsd")]
    public class XImExSubElement {

        private XImExParameter[] parameterField;

        private XNessyFE[] possibleNessyFEsField;

        private string pinField;

        private string tagnameField;

        private int pieceCountField;

        private bool pieceCountFieldSpecified;

        private bool onOffFilterField;

        private bool onOffFilterFieldSpecified;

        private bool offOnFilterField;

        private bool offOnFilterFieldSpecified;

        private int discrepancyTimeField;

        private bool discrepancyTimeFieldSpecified;

        private XImExSwitchableTestOutputValue switchableTestOutputField;

        private bool switchableTestOutputFieldSpecified;

        private int testPeriodField;

        private bool testPeriodFieldSpecified;

        private int testGapTimeField;

        private bool testGapTimeFieldSpecified;

        private bool testedField;

        private bool testedFieldSpecified;

        public XImExSubElement() {
        }

        [System.Xml.Serialization.XmlElementAttribute("Parameter")]
        public XImExParameter[] Parameter {
            get {
                return this.parameterField;
            }
            set {
                this.parameterField = value;
            }
        }

        [System.Xml.Serialization.XmlArrayItemAttribute("NessyFE", IsNullable=false)]
        public XNessyFE[] PossibleNessyFEs {
            get {
                return this.possibleNessyFEsField;
            }
            set {
                this.possibleNessyFEsField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Pin {
            get {
                return this.pinField;
            }
            set {
                this.pinField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Tagname {
            get {
                return this.tagnameField;
            }
            set {
                this.tagnameField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int PieceCount {
            get {
                return this.pieceCountField;
            }
            set {
                this.pieceCountField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool PieceCountSpecified {
            get {
                return this.pieceCountFieldSpecified;
            }
            set {
                this.pieceCountFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool OnOffFilter {
            get {
                return this.onOffFilterField;
            }
            set {
                this.onOffFilterField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool OnOffFilterSpecified {
            get {
                return this.onOffFilterFieldSpecified;
            }
            set {
                this.onOffFilterFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool OffOnFilter {
            get {
                return this.offOnFilterField;
            }
            set {
                this.offOnFilterField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool OffOnFilterSpecified {
            get {
                return this.offOnFilterFieldSpecified;
            }
            set {
                this.offOnFilterFieldSpecified = value;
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

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DiscrepancyTimeSpecified {
            get {
                return this.discrepancyTimeFieldSpecified;
            }
            set {
                this.discrepancyTimeFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public XImExSwitchableTestOutputValue SwitchableTestOutput {
            get {
                return this.switchableTestOutputField;
            }
            set {
                this.switchableTestOutputField = value;
            }
        }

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
        public int TestPeriod {
            get {
                return this.testPeriodField;
            }
            set {
                this.testPeriodField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TestPeriodSpecified {
            get {
                return this.testPeriodFieldSpecified;
            }
            set {
                this.testPeriodFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int TestGapTime {
            get {
                return this.testGapTimeField;
            }
            set {
                this.testGapTimeField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TestGapTimeSpecified {
            get {
                return this.testGapTimeFieldSpecified;
            }
            set {
                this.testGapTimeFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool Tested {
            get {
                return this.testedField;
            }
            set {
                this.testedField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TestedSpecified {
            get {
                return this.testedFieldSpecified;
            }
            set {
                this.testedFieldSpecified = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.norvatec.de/sytevo/1.0/ImportExportFileSchema.xsd")]
    public class XImExParameter {

        private string nameField;

        private string valueField;

        public XImExParameter() {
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

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Value {
            get {
                return this.valueField;
            }
            set {
                this.valueField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.norvatec.de/sytevo/1.0/ImportExportFileSchema.xsd")]
    public class XImExFlexiLinkPIBit {

        private int offsetField;

        private bool isSetField;

        public XImExFlexiLinkPIBit() {
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int Offset {
            get {
                return this.offsetField;
            }
            set {
                this.offsetField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool IsSet {
            get {
                return this.isSetField;
            }
            set {
                this.isSetField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.norvatec.de/sytevo/1.0/ImportExportFileSchema.xsd")]
    public class XImExPlaceholder {
        public XImExPlaceholder() {
        }

        private string titleField;

        private string descriptionField;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Title {
            get {
                return this.titleField;
            }
            set {
                this.titleField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Description {
            get {
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
            }
        }
    }
}
