using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using SolsaTra.V1.Misc;
using Norvatec.SyteVo.Misc.Utils;
using SolsaTra.V1.Implementations.Settings;
using Norvatec.SyteVo.FSStation.Station.Resources;
using System.Xml.Schema;
using System.Globalization;

namespace Norvatec.SyteVo.FSStation.XmlObjects {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(XCategory))]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.norvatec.de/sytevo/1.0/common")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class XLocalizableText {
        
        private XLocalizableTextValue[] textField;

        public XLocalizableText() {
        }
        public XLocalizableText(Localizable<string> local) {
            InitFromLocalizable(local);
        }

        [System.Xml.Serialization.XmlElementAttribute("Text")]
        public XLocalizableTextValue[] Text {
            get {
                return this.textField;
            }
            set {
                this.textField = value;
            }
        }

        public DictionaryLocalizable<string> LoadLocalizable() {
            
            return StringHelper.LoadXmlTextResource(this.Values, ResourceHelper.ResourcePackage, GlobalSettings.DefaultCulture);
        }

        public void InitFromLocalizable(Localizable<string> local) {
            List<XLocalizableTextValue> texts = new List<XLocalizableTextValue>();
            if (local != null) {
                XLocalizableTextValue localTextValue;
                foreach (CultureInfo culture in local.AvailableCultures) {
                    localTextValue = new XLocalizableTextValue();
                    localTextValue.Culture = culture.Name;
                    localTextValue.Value = local.GetLocalized(culture);

                    texts.Add(localTextValue);
                }
            }
            Text = texts.ToArray();
        }

        public bool ContainsNorvatecCultureText {
            get {
                return StringHelper.ContainsNorvatecCultureText(this.Values);
            }
        }

        private IEnumerable<KeyValuePair<string, string>> Values {
            get {
                if (Text != null) {
                    foreach (XLocalizableTextValue value in Text) {
                        yield return new KeyValuePair<string, string>(value.Culture, value.Value);
                    }
                }
            }
        }

    }
}
