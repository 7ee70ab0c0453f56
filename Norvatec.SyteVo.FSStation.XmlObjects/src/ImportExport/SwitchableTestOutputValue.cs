namespace Norvatec.SyteVo.FSStation.XmlObjects.ImportExport {
    using System.Xml.Serialization;


    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.norvatec.de/sytevo/1.0/ImportExportFileSchema.xsd")]
    public enum SwitchableTestOutputValue {
        
        DontCare,
        
        OutputNotTested,
        
        OutputTested,
    }
}
