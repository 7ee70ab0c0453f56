using System;
using System.CodeDom.Compiler;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.ComponentModel;

namespace Norvatec.SyteVo.FSStation.XmlObjects 
{
        [System.SerializableAttribute()]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.norvatec.de/sytevo/1.0/norvatecElementModifiableInfo")]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlRootAttribute("NorvatecElementModifiableInfo", Namespace="http://www.norvatec.de/sytevo/1.0/norvatecElementModifiableInfo", IsNullable=false)]
        public class NorvatecElementModifiableInfoT {
            
            private int typeIdField;
            
            private string internalItemNumberField;

            [System.Xml.Serialization.XmlAttributeAttribute()]
            public int TypeId {
                get {
                    return this.typeIdField;
                }
                set {
                    this.typeIdField = value;
                }
            }
            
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
}
