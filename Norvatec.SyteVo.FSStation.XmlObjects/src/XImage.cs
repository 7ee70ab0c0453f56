using System;
using System.Drawing;
using Norvatec.SyteVo.Misc.Utils;

namespace Norvatec.SyteVo.FSStation.XmlObjects
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.norvatec.de/sytevo/1.0/common")]
    public class XImage {

        private byte[] valueField;

        [System.Xml.Serialization.XmlTextAttribute(DataType = "base64Binary")]
        public byte[] Value {
            get {
                return this.valueField;
            }
            set {
                this.valueField = value;
            }
        }

        public XImage() { }

        public XImage(Image img) {
            InitBase64FromImage(img);
        }

        public Image LoadImageFromBase64() {
            return ImageUtils.LoadFromByteArray(Value);
        }

        public void InitBase64FromImage(Image img) {
            this.Value = ImageUtils.SaveToByteArray(img);
        }
    }
}
