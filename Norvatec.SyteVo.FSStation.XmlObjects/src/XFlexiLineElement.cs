using System;
using System.Xml.Serialization;

namespace Norvatec.SyteVo.FSStation.XmlObjects
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlRootAttribute("FlexiLineElement", Namespace = "http://www.norvatec.de/sytevo/1.0/elements", IsNullable = false)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.norvatec.de/sytevo/1.0/elements")]
    public class XFlexiLineElement : XBaseElement {

        public XFlexiLineElement() {
        }
    }
}
