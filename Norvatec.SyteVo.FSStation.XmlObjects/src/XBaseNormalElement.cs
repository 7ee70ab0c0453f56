/*
 * Abstract layer with no members between XBaseElement and concrete elements such as XElement; it
 * only adds a type in the elements namespace.
 */
using System;
using System.Xml.Serialization;

namespace Norvatec.SyteVo.FSStation.XmlObjects
{
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.norvatec.de/sytevo/1.0/elements")]
    public abstract class XBaseNormalElement : XBaseElement {
    }
}
