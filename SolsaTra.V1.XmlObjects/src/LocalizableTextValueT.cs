/*
 * The text of one culture: both the culture code and the text sit in attributes of a single Text
 * element.
 */
using System;

namespace SolsaTra.V1.XmlObjects
{
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.norvatec.de/sytevo/1.0/common")]
    public class LocalizableTextValueT {

        private string cultureField;

        private string valueField;

        /// <summary>
        /// DataType "language" maps the attribute to the XML Schema language type, such as "de" or
        /// "en-US"; the string is not turned into a CultureInfo here.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType = "language")]
        public string Culture {
            get {
                return this.cultureField;
            }
            set {
                this.cultureField = value;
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
}
