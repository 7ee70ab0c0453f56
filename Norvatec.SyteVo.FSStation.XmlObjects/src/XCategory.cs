using System;
using Norvatec.SyteVo.Misc.Utils;
namespace Norvatec.SyteVo.FSStation.XmlObjects
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.norvatec.de/sytevo/1.0/elements")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class XCategory : XLocalizableText {

        private XImage imageField;

        public XCategory() {
        }

        public XCategory(SolsaTra.V1.Element.ICategoryUIInfo category) {
            if (category != null) {
                InitFromLocalizable(category.Title);
                InitImage(category.Image);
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

        public System.Drawing.Image LoadImage() {
            if (Image == null) {
                return null;
            }
            else {
                return Image.LoadImageFromBase64();
            }
        }

        public void InitImage(System.Drawing.Image img) {
            if (img == null) {
                Image = null;
                return;
            }
            if (Image == null) {
                Image = new XImage();
            }
            Image.InitBase64FromImage(img);
        }
    }
}
