using System;
using System.Xml.Serialization;
using SolsaTra.V1.Element;

namespace Norvatec.SyteVo.FSStation.XmlObjects
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlRootAttribute("FlexiLoopElement", Namespace = "http://www.norvatec.de/sytevo/1.0/elements", IsNullable = false)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.norvatec.de/sytevo/1.0/elements")]
    public class XFlexiLoopElement : XBaseNormalElement {
        private XSubElement safetySubElementField;

        private XSubElement standardSubElementField;

        private int loopAddressField;

        public XFlexiLoopElement() {
        }

        public XSubElement SafetySubElement {
            get {
                return this.safetySubElementField;
            }
            set {
                this.safetySubElementField = value;
            }
        }

        public XSubElement StandardSubElement {
            get {
                return this.standardSubElementField;
            }
            set {
                this.standardSubElementField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int LoopAddress {
            get {
                return this.loopAddressField;
            }
            set {
                this.loopAddressField = value;
            }
        }
    }
}
