using System;

namespace Norvatec.SyteVo.FSStation.XmlObjects
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.norvatec.de/sytevo/1.0/elements")]
    public class XUIInfo {

        private XCategory cat1Field;

        private XCategory cat2Field;

        private XLocalizableText titleField;

        private XLocalizableText subtitleField;

        private XImage imageField;

        private XImage imageSmallField;

        public XUIInfo() {
        }

        public XUIInfo(SolsaTra.V1.Element.IElement element) {
            InitFromUIInfo(element);
        }

        
        public void InitFromUIInfo(SolsaTra.V1.Element.IElement element) {
            if (element == null) {
                Cat1 = null;
                Cat2 = null;
                Image = null;
                ImageSmall = null;
                Title = null;
                Subtitle = null;
                return;
            }
            Cat1 = new XCategory(element.MainCategory);
            Cat2 = new XCategory(element.SubCategory);

            using (System.Drawing.Image img = element.UIInfo.Image.CreateImageClone()) {
                Image = new XImage(img);
            }
            if (element.UIInfo.ImageSmall != null) {
                using (System.Drawing.Image imgS = element.UIInfo.ImageSmall.CreateImageClone()) {
                    ImageSmall = new XImage(imgS);
                }
            }
            else {
                ImageSmall = null;
            }
            Title = new XLocalizableText(element.UIInfo.Title);
            Subtitle = new XLocalizableText(element.UIInfo.Subtitle);
        }

        public XCategory Cat1 {
            get {
                return this.cat1Field;
            }
            set {
                this.cat1Field = value;
            }
        }

        public XCategory Cat2 {
            get {
                return this.cat2Field;
            }
            set {
                this.cat2Field = value;
            }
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

        public XImage ImageSmall {
            get {
                return this.imageSmallField;
            }
            set {
                this.imageSmallField = value;
            }
        }
    }
}
