using System;
using System.Runtime.InteropServices;
using System.Xml;
using Jigfdt.COMInterop;
using Jigfdt.Fdt100;

namespace CommDtm.Tests
{
    /// <summary>
    /// Test child for the comm DTM's scan: a device DTM of the scanned device types (vendor as the CDS
    /// DTM reports it) that requires the RK512 bus category and exports the CDSScanParameter variable.
    /// </summary>
    [ComVisible(true), ProgId("CommDtmTests.ScannedDevice"), Guid("5C0F8D8E-3F0B-4B2E-9B2C-2D6B0E7A1C11")]
    public sealed class ScannedDeviceDtm : IDtm, IDtmParameter, IDtmInformation, UCOMIPersistPropertyBag
    {
        private const string Ns = "xmlns='x-schema:DTMParameterSchema.xml' xmlns:fdt='x-schema:FDTDataTypesSchema.xml'";
        public string ScanParameter = "";

        public string GetInformation()
        {
            return "<FDT xmlns='x-schema:DTMInformationSchema.xml' xmlns:fdt='x-schema:FDTDataTypesSchema.xml'><DtmInfo>" +
                   "<fdt:VersionInformation name='Scanned device' vendor='NORVATEC AG'/><DtmDeviceTypes>" +
                   "<fdt:DtmDeviceType><fdt:VersionInformation name='S3000' vendor='NORVATEC AG'/></fdt:DtmDeviceType>" +
                   "<fdt:DtmDeviceType><fdt:VersionInformation name='S300' vendor='NORVATEC AG'/></fdt:DtmDeviceType>" +
                   "</DtmDeviceTypes></DtmInfo></FDT>";
        }

        public string GetParameters(string parameterPath)
        {
            return "<FDT " + Ns + "><fdt:DtmDeviceType><fdt:BusCategories><fdt:BusCategory busCategory='D11D6D03-A90D-412C-B797-29ECE8FF2D87'>" +
                   "<fdt:CommunicationTypeEntry communicationType='required'/></fdt:BusCategory></fdt:BusCategories></fdt:DtmDeviceType>" +
                   "<DtmDevice><ExportedVariables><fdt:DtmVariables><fdt:DtmVariable name='CDSScanParameter'><fdt:Value><fdt:Variant>" +
                   "<fdt:StringData string='" + System.Security.SecurityElement.Escape(ScanParameter) + "'/></fdt:Variant></fdt:Value>" +
                   "</fdt:DtmVariable></fdt:DtmVariables></ExportedVariables></DtmDevice></FDT>";
        }

        public bool SetParameters(string parameterPath, string xmlDocument)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xmlDocument);
            ScanParameter = ((XmlElement)doc.GetElementsByTagName("StringData", "x-schema:FDTDataTypesSchema.xml")[0]).GetAttribute("string");
            return true;
        }

        public bool Config(string userInfo) { return true; }
        public bool Environment(string systemTag, IFdtContainer container) { return true; }
        public string GetFunctions(string operationState) { return "<FDT/>"; }
        public bool InitNew(string deviceType) { return true; }
        public bool InvokeFunctionRequest(string invokeId, string functionCall) { return false; }
        public bool PrepareToDelete() { return true; }
        public bool PrepareToRelease() { return true; }
        public bool PrepareToReleaseCommunication() { return false; }
        public bool PrivateDialogEnabled(bool enabled) { return true; }
        public bool ReleaseCommunication() { return true; }
        public bool SetCommunication(IFdtCommunication communication) { return true; }
        public bool SetLanguage(int languageId) { return true; }
        public void GetClassID(out Guid pClassID) { pClassID = GetType().GUID; }
        public void InitNew() { }
        public void Load(UCOMIPropertyBag pPropBag, UCOMIErrorLog pErrorLog) { }
        public void Save(UCOMIPropertyBag pPropBag, bool fClearDirty, bool fSaveAllProperties) { }
    }
}
