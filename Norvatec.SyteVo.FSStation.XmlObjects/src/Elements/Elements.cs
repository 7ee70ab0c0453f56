namespace Norvatec.SyteVo.FSStation.XmlObjects.Elements {
    using System;
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System.Xml.Schema;
    using System.ComponentModel;
    using System.CodeDom.Compiler;
    using System.Reflection;
    using System.Xml;
    using System.Drawing;
    using Norvatec.SyteVo.Misc.Utils;
    using SolsaTra.V1.Element;


    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlRootAttribute("SdlElement", Namespace="http://www.norvatec.de/sytevo/1.0/elements", IsNullable=false)]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.norvatec.de/sytevo/1.0/elements")]
    public class SdlElementT : GenericElementT {
        
        private string fdtNameField;
        /// <summary>
        /// get/set, mapper for: FdtName
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string FdtName {
            get {
                return this.fdtNameField;
            }
            set {
                this.fdtNameField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.norvatec.de/sytevo/1.0/elements")]
    public class SubElementT {
        
        private LocalizableTextT titleField;
        
        private LocalizableTextT subtitleField;
        
        private ImageT imageField;
        
        private ImageT imageSmallField;
        
        private ImageT modeImageWhenElementIsUntestedField;
        
        private ImageT modeImageWhenElementIsTestedField;
        
        private BomInfoT bomInfoField;
        
        private ModeParamT modeField;
        
        private BoolParamT onOffDelay1Field;
        
        private BoolParamT onOffDelay2Field;
        
        private BoolParamT offOnDelay1Field;
        
        private BoolParamT offOnDelay2Field;
        
        private IntMinMaxParamT discrepancyTimeField;
        
        private BoolParamT testable1Field;
        
        private BoolParamT testable2Field;
        
        private IntMinMaxParamT testGapTime1Field;
        
        private IntMinMaxParamT testGapTime2Field;
        
        private IntMinMaxParamT testPeriod1Field;
        
        private IntMinMaxParamT testPeriod2Field;
        
        private SwitchableTestOutputParamT switchableTestOutputField;
        
        private int typeIdField;
        
        private int subElementCountField;
        
        private bool subElementCountFieldSpecified;
        
        private bool configPageVisibleField;

        public SubElementT() {
            this.configPageVisibleField = true;
        }
        /// <summary>
        /// get/set, mapper for: Title
        /// </summary>
        public LocalizableTextT Title {
            get {
                return this.titleField;
            }
            set {
                this.titleField = value;
            }
        }
        
        /// <summary>
        /// get/set, mapper for: Subtitle
        /// </summary>
        public LocalizableTextT Subtitle {
            get {
                return this.subtitleField;
            }
            set {
                this.subtitleField = value;
            }
        }
        
        /// <summary>
        /// get/set, mapper for: Image
        /// </summary>
        public ImageT Image {
            get {
                return this.imageField;
            }
            set {
                this.imageField = value;
            }
        }
        
        /// <summary>
        /// get/set, mapper for: ImageSmall
        /// </summary>
        public ImageT ImageSmall {
            get {
                return this.imageSmallField;
            }
            set {
                this.imageSmallField = value;
            }
        }
        
        /// <summary>
        /// get/set, mapper for: ModeImageWhenElementIsUntested
        /// </summary>
        public ImageT ModeImageWhenElementIsUntested {
            get {
                return this.modeImageWhenElementIsUntestedField;
            }
            set {
                this.modeImageWhenElementIsUntestedField = value;
            }
        }
        
        /// <summary>
        /// get/set, mapper for: ModeImageWhenElementIsTested
        /// </summary>
        public ImageT ModeImageWhenElementIsTested {
            get {
                return this.modeImageWhenElementIsTestedField;
            }
            set {
                this.modeImageWhenElementIsTestedField = value;
            }
        }
        
        /// <summary>
        /// get/set, mapper for: BomInfo
        /// </summary>
        public BomInfoT BomInfo {
            get {
                return this.bomInfoField;
            }
            set {
                this.bomInfoField = value;
            }
        }
        
        /// <summary>
        /// get/set, mapper for: Mode
        /// </summary>
        public ModeParamT Mode {
            get {
                return this.modeField;
            }
            set {
                this.modeField = value;
            }
        }
        
        /// <summary>
        /// get/set, mapper for: OnOffDelay1
        /// </summary>
        public BoolParamT OnOffDelay1 {
            get {
                return this.onOffDelay1Field;
            }
            set {
                this.onOffDelay1Field = value;
            }
        }
        
        /// <summary>
        /// get/set, mapper for: OnOffDelay2
        /// </summary>
        public BoolParamT OnOffDelay2 {
            get {
                return this.onOffDelay2Field;
            }
            set {
                this.onOffDelay2Field = value;
            }
        }
        
        /// <summary>
        /// get/set, mapper for: OffOnDelay1
        /// </summary>
        public BoolParamT OffOnDelay1 {
            get {
                return this.offOnDelay1Field;
            }
            set {
                this.offOnDelay1Field = value;
            }
        }
        
        /// <summary>
        /// get/set, mapper for: OffOnDelay2
        /// </summary>
        public BoolParamT OffOnDelay2 {
            get {
                return this.offOnDelay2Field;
            }
            set {
                this.offOnDelay2Field = value;
            }
        }
        
        /// <summary>
        /// get/set, mapper for: DiscrepancyTime
        /// </summary>
        public IntMinMaxParamT DiscrepancyTime {
            get {
                return this.discrepancyTimeField;
            }
            set {
                this.discrepancyTimeField = value;
            }
        }
        
        /// <summary>
        /// get/set, mapper for: Testable1
        /// </summary>
        public BoolParamT Testable1 {
            get {
                return this.testable1Field;
            }
            set {
                this.testable1Field = value;
            }
        }
        
        /// <summary>
        /// get/set, mapper for: Testable2
        /// </summary>
        public BoolParamT Testable2 {
            get {
                return this.testable2Field;
            }
            set {
                this.testable2Field = value;
            }
        }
        
        /// <summary>
        /// get/set, mapper for: TestGapTime1
        /// </summary>
        public IntMinMaxParamT TestGapTime1 {
            get {
                return this.testGapTime1Field;
            }
            set {
                this.testGapTime1Field = value;
            }
        }
        
        /// <summary>
        /// get/set, mapper for: TestGapTime2
        /// </summary>
        public IntMinMaxParamT TestGapTime2 {
            get {
                return this.testGapTime2Field;
            }
            set {
                this.testGapTime2Field = value;
            }
        }
        
        /// <summary>
        /// get/set, mapper for: TestPeriod1
        /// </summary>
        public IntMinMaxParamT TestPeriod1 {
            get {
                return this.testPeriod1Field;
            }
            set {
                this.testPeriod1Field = value;
            }
        }
        
        /// <summary>
        /// get/set, mapper for: TestPeriod2
        /// </summary>
        public IntMinMaxParamT TestPeriod2 {
            get {
                return this.testPeriod2Field;
            }
            set {
                this.testPeriod2Field = value;
            }
        }
        
        /// <summary>
        /// get/set, mapper for: SwitchableTestOutput
        /// </summary>
        public SwitchableTestOutputParamT SwitchableTestOutput {
            get {
                return this.switchableTestOutputField;
            }
            set {
                this.switchableTestOutputField = value;
            }
        }
        
        /// <summary>
        /// get/set, mapper for: TypeId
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
        /// get/set, mapper for: SubElementCount
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int SubElementCount {
            get {
                return this.subElementCountField;
            }
            set {
                this.subElementCountField = value;
            }
        }
        
        /// <summary>
        /// indication of valid value for: SubElementCount
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool SubElementCountSpecified {
            get {
                return this.subElementCountFieldSpecified;
            }
            set {
                this.subElementCountFieldSpecified = value;
            }
        }
        
        /// <summary>
        /// get/set, mapper for: ConfigPageVisible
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

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlRootAttribute("NorvatecElementModifiableInfo", Namespace="http://www.norvatec.de/sytevo/1.0/norvatecElementModifiableInfo", IsNullable=false)]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.norvatec.de/sytevo/1.0/norvatecElementModifiableInfo")]
    public class NorvatecElementModifiableInfoT {
        
        private int typeIdField;
        
        private string internalItemNumberField;

        /// <summary>
        /// get/set, mapper for: TypeId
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
        /// get/set, mapper for: InternalItemNumber
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string InternalItemNumber {
            get {
                return this.internalItemNumberField;
            }
            set {
                this.internalItemNumberField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.norvatec.de/sytevo/1.0/channelParameters")]
    public enum ModeT {
        
        InputModeSingleChannel,
        
        InputModeSingleChannelNO,
        
        InputModeDualChannelEquivChain,
        
        InputModeDualChannelEquivChainNO,
        
        InputModeDualChannelEquivShortCircuit,
        
        InputModeDualChannelEquivShortCircuitMulti,
        
        InputModeDualChannelComplementary,
        
        OutputModeSingleChannel,
        
        OutputModeDualChannelEquiv,
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.norvatec.de/sytevo/1.0/channelParameters")]
    public enum SwitchableTestOutputValueT {
        
        DontCare,
        
        OutputNotTested,
        
        OutputTested,
    }

    /// <summary>
    /// Provides predefined instances of SchemaInfo.
    /// </summary>
    internal static class EntitySchemas {
        
        public static SchemaInfo Common {
            get { return new SchemaInfo(Assembly.GetExecutingAssembly(), "Norvatec.SyteVo.FSStation.XmlObjects.Elements.Common.xsd", "http://www.norvatec.de/sytevo/1.0/common"); }
        }
        
        public static SchemaInfo ChannelParameters {
            get { return new SchemaInfo(Assembly.GetExecutingAssembly(), "Norvatec.SyteVo.FSStation.XmlObjects.Elements.ChannelParameters.xsd", "http://www.norvatec.de/sytevo/1.0/channelParameters"); }
        }

        public static SchemaInfo Element {
            get { return new SchemaInfo(Assembly.GetExecutingAssembly(), "Norvatec.SyteVo.FSStation.XmlObjects.Elements.Element.xsd", "http://www.norvatec.de/sytevo/1.0/elements"); }
        }
        
        public static SchemaInfo NorvatecElementModifiableInfo {
            get { return new SchemaInfo(Assembly.GetExecutingAssembly(), "Norvatec.SyteVo.FSStation.XmlObjects.Elements.NorvatecElementModifiableInfo.xsd", "http://www.norvatec.de/sytevo/1.0/norvatecElementModifiableInfo"); }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.norvatec.de/sytevo/1.0/common")]
    public class LocalizableTextValueT {
        
        private string cultureField;
        
        private string valueField;
        
        /// <summary>
        /// get/set, mapper for: Culture
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="language")]
        public string Culture {
            get {
                return this.cultureField;
            }
            set {
                this.cultureField = value;
            }
        }
        
        /// <summary>
        /// get/set, mapper for: Value
        /// </summary>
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
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.norvatec.de/sytevo/1.0/common")]
    public class ImageT {
        
        private byte[] valueField;
        
        /// <summary>
        /// get/set, mapper for: Value
        /// </summary>
        [System.Xml.Serialization.XmlTextAttribute(DataType="base64Binary")]
        public byte[] Value {
            get {
                return this.valueField;
            }
            set {
                this.valueField = value;
            }
        }

        public ImageT() { }

        public ImageT(Image img) {
            InitBase64FromImage(img);
        }
        public Image LoadImageFromBase64() {
            return ImageUtils.LoadFromByteArray(Value);
        }

        public void InitBase64FromImage(Image img) {
            this.Value = ImageUtils.SaveToByteArray(img);
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.norvatec.de/sytevo/1.0/elements")]
    public class UIInfoT {
        
        private CategoryT cat1Field;
        
        private CategoryT cat2Field;
        
        private LocalizableTextT titleField;
        
        private LocalizableTextT subtitleField;
        
        private ImageT imageField;
        
        private ImageT imageSmallField;

        /// <summary>
        /// get/set, mapper for: Cat1
        /// </summary>
        public CategoryT Cat1 {
            get {
                return this.cat1Field;
            }
            set {
                this.cat1Field = value;
            }
        }
        
        /// <summary>
        /// get/set, mapper for: Cat2
        /// </summary>
        public CategoryT Cat2 {
            get {
                return this.cat2Field;
            }
            set {
                this.cat2Field = value;
            }
        }
        
        /// <summary>
        /// get/set, mapper for: Title
        /// </summary>
        public LocalizableTextT Title {
            get {
                return this.titleField;
            }
            set {
                this.titleField = value;
            }
        }
        
        /// <summary>
        /// get/set, mapper for: Subtitle
        /// </summary>
        public LocalizableTextT Subtitle {
            get {
                return this.subtitleField;
            }
            set {
                this.subtitleField = value;
            }
        }
        
        /// <summary>
        /// get/set, mapper for: Image
        /// </summary>
        public ImageT Image {
            get {
                return this.imageField;
            }
            set {
                this.imageField = value;
            }
        }
        
        /// <summary>
        /// get/set, mapper for: ImageSmall
        /// </summary>
        public ImageT ImageSmall {
            get {
                return this.imageSmallField;
            }
            set {
                this.imageSmallField = value;
            }
        }

        public UIInfoT() { }
        public UIInfoT(IElement element) {
            InitFromUIInfo(element);
        }

        public void InitFromUIInfo(IElement element) {
            if(element == null) {
                this.Cat1 = null;
                this.Cat2 = null;
                this.Image = null;
                this.ImageSmall = null;
                this.Title = null;
                this.Subtitle = null;
                return;
            }

            this.Cat1 = new CategoryT( element.MainCategory);
            this.Cat2 = new CategoryT( element.SubCategory);

            using (Image imgClone = element.UIInfo.Image.CreateImageClone()) {
                this.Image = new ImageT(imgClone);
            }
            if (element.UIInfo.ImageSmall != null) {
                using (Image imgSmallClone = element.UIInfo.ImageSmall.CreateImageClone()) {
                    this.ImageSmall = new ImageT(imgSmallClone);
                }
            } else {
                this.ImageSmall = null;
            }
            this.Title = new LocalizableTextT( element.UIInfo.Title);
            this.Subtitle = new LocalizableTextT( element.UIInfo.Subtitle);
        }
    }

    public static class ModeConversion {
        public static SolsaTra.V1.ChannelParameter.Mode Convert(ModeT mode) {
            switch (mode) {
                case ModeT.InputModeSingleChannel: return SolsaTra.V1.ChannelParameter.Mode.InputModeSingleChannel;
                case ModeT.InputModeSingleChannelNO: return SolsaTra.V1.ChannelParameter.Mode.InputModeSingleChannelNO;
                case ModeT.InputModeDualChannelEquivChain: return SolsaTra.V1.ChannelParameter.Mode.InputModeDualChannelEquivChain;
                case ModeT.InputModeDualChannelEquivChainNO: return SolsaTra.V1.ChannelParameter.Mode.InputModeDualChannelEquivChainNO;
                case ModeT.InputModeDualChannelEquivShortCircuit: return SolsaTra.V1.ChannelParameter.Mode.InputModeDualChannelEquivShortCircuit;
                case ModeT.InputModeDualChannelEquivShortCircuitMulti: return SolsaTra.V1.ChannelParameter.Mode.InputModeDualChannelEquivShortCircuitMulti;
                case ModeT.InputModeDualChannelComplementary: return SolsaTra.V1.ChannelParameter.Mode.InputModeDualChannelComplementary;
                case ModeT.OutputModeSingleChannel: return SolsaTra.V1.ChannelParameter.Mode.OutputModeSingleChannel;
                case ModeT.OutputModeDualChannelEquiv: return SolsaTra.V1.ChannelParameter.Mode.OutputModeDualChannelEquiv;
                default: return SolsaTra.V1.ChannelParameter.Mode.NotInitialized;
            }
        }

        public static ModeT Convert(SolsaTra.V1.ChannelParameter.Mode mode) {
            switch (mode) {
                case SolsaTra.V1.ChannelParameter.Mode.InputModeSingleChannel: return ModeT.InputModeSingleChannel;
                case SolsaTra.V1.ChannelParameter.Mode.InputModeSingleChannelNO: return ModeT.InputModeSingleChannelNO;
                case SolsaTra.V1.ChannelParameter.Mode.InputModeDualChannelEquivChain: return ModeT.InputModeDualChannelEquivChain;
                case SolsaTra.V1.ChannelParameter.Mode.InputModeDualChannelEquivChainNO: return ModeT.InputModeDualChannelEquivChainNO;
                case SolsaTra.V1.ChannelParameter.Mode.InputModeDualChannelEquivShortCircuit: return ModeT.InputModeDualChannelEquivShortCircuit;
                case SolsaTra.V1.ChannelParameter.Mode.InputModeDualChannelEquivShortCircuitMulti: return ModeT.InputModeDualChannelEquivShortCircuitMulti;
                case SolsaTra.V1.ChannelParameter.Mode.InputModeDualChannelComplementary: return ModeT.InputModeDualChannelComplementary;
                case SolsaTra.V1.ChannelParameter.Mode.OutputModeSingleChannel: return ModeT.OutputModeSingleChannel;
                case SolsaTra.V1.ChannelParameter.Mode.OutputModeDualChannelEquiv: return ModeT.OutputModeDualChannelEquiv;
                default: throw new ArgumentException("Unsupported Mode", "mode");
            }
        }
    }

    public static class SwitchableTestOutputConversion {
        public static SolsaTra.V1.ChannelParameter.SwitchableTestOutputValue Convert(SwitchableTestOutputValueT value) {
            switch (value) {
                case SwitchableTestOutputValueT.OutputNotTested: return SolsaTra.V1.ChannelParameter.SwitchableTestOutputValue.OutputNotTested;
                case SwitchableTestOutputValueT.OutputTested: return SolsaTra.V1.ChannelParameter.SwitchableTestOutputValue.OutputTested;
                case SwitchableTestOutputValueT.DontCare: return SolsaTra.V1.ChannelParameter.SwitchableTestOutputValue.NotInitialized;
                default: return SolsaTra.V1.ChannelParameter.SwitchableTestOutputValue.NotInitialized;
            }
        }

        public static SwitchableTestOutputValueT Convert(SolsaTra.V1.ChannelParameter.SwitchableTestOutputValue value) {
            switch (value) {
                case SolsaTra.V1.ChannelParameter.SwitchableTestOutputValue.OutputNotTested: return SwitchableTestOutputValueT.OutputNotTested;
                case SolsaTra.V1.ChannelParameter.SwitchableTestOutputValue.OutputTested: return SwitchableTestOutputValueT.OutputTested;
                case SolsaTra.V1.ChannelParameter.SwitchableTestOutputValue.NotInitialized: return SwitchableTestOutputValueT.DontCare;
                default: throw new ArgumentException("Unsupported value", "value");
            }
        }
    }

}
