/*
 * Root of the process image XML: a ProcessImage element holding Byte elements, each with its
 * described bits.
 */
using System;

namespace SolsaTra.V1.XmlObjects
{
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlRootAttribute("ProcessImage", Namespace = "http://www.norvatec.de/sytevo/1.0/processImage", IsNullable = false)]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.norvatec.de/sytevo/1.0/processImage")]
    public class ProcessImageT {

        private ProcessImageByteT[] byteField;

        /// <summary>
        /// Byte elements repeat directly under the root, and the array keeps them in document
        /// order.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("Byte")]
        public ProcessImageByteT[] Byte {
            get {
                return this.byteField;
            }
            set {
                this.byteField = value;
            }
        }
    }
}
