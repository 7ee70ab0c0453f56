using System;
using System.Linq;
using System.Xml.Linq;

namespace Norvatec.CommDtm.RK512CommServer
{
    /// <summary>
    /// The XML the server reads and writes. Block data is always an uppercase hexadecimal string, two digits per
    /// byte, no separators, in the order the bytes were read from the device (16-bit words high byte first).
    /// Offsets and lengths count 16-bit words.
    /// <para>Communication (namespace x-schema:RK512CommunicationSchema.xml, inside &lt;FDT&gt;; elements are found by local name):</para>
    /// <code>
    /// ConnectRequest     [busAddress]                      → ConnectResponse communicationReference [busAddress]  (failed: communicationReference="" error="…")
    /// DisconnectRequest  communicationReference            → DisconnectResponse communicationReference
    /// TransactionRequest communicationReference, children run in order:
    ///   ReadBlock  [busAddress] [subAddress] blockId [offset] [length]   (length 0 or absent: to the end of the block)
    ///   WriteBlock [busAddress] [subAddress] blockId [offset] blockData
    ///                                                      → TransactionResponse communicationReference with one
    ///   ReadBlock (… blockData) / WriteBlock element per child done; on the first failure it stops and carries error="…".
    /// busAddress defaults to the connection's, subAddress and offset to 0.
    /// </code>
    /// <para>Scan (CreateChild parameter): FDT (x-schema:DTMTopologyScanSchema.xml) / fdtRK512:RK512Device
    /// (x-schema:DTMRK512DeviceSchema.xml; busAddress deviceType subDeviceType topologyNodeType classId) /
    /// fdtRK512:RK512BlockData (blockId blockData), one per block read.</para>
    /// </summary>
    internal static class RK512Xml
    {
        public static readonly XNamespace Comm = "x-schema:RK512CommunicationSchema.xml";
        private static readonly XNamespace Scan = "x-schema:DTMTopologyScanSchema.xml";
        private static readonly XNamespace Device = "x-schema:DTMRK512DeviceSchema.xml";

        public static string ToHex(byte[] data) => BitConverter.ToString(data).Replace("-", "");

        public static byte[] FromHex(string hex) => Enumerable.Range(0, hex.Length / 2).Select(i => Convert.ToByte(hex.Substring(i * 2, 2), 16)).ToArray();

        /// <summary>The first element of that local name (null: the root) in the document, or null (also for XML that does not parse).</summary>
        public static XElement Find(string xml, string localName)
        {
            try
            {
                return XDocument.Parse(xml).Root.DescendantsAndSelf().FirstOrDefault(e => localName == null || e.Name.LocalName == localName);
            }
            catch (System.Xml.XmlException)
            {
                return null;
            }
        }

        public static int Int(XElement element, string attribute, int defaultValue)
        {
            var value = element.Attribute(attribute);
            return value == null ? defaultValue : int.Parse(value.Value);
        }

        public static string Response(string name, string communicationReference, string error, params object[] content)
        {
            var response = new XElement(Comm + name, new XAttribute("communicationReference", communicationReference), content);
            if (error != null)
                response.Add(new XAttribute("error", error));
            return new XElement(Comm + "FDT", new XAttribute(XNamespace.Xmlns + "fdt", "x-schema:FDTDataTypesSchema.xml"), response)
                .ToString(SaveOptions.DisableFormatting);
        }

        public static string ScanResult(Interfaces.DeviceScan.ScanResult result)
        {
            var info = result.DeviceInfo;
            return new XElement(Scan + "FDT", new XAttribute(XNamespace.Xmlns + "fdtRK512", Device.NamespaceName),
                new XElement(Device + "RK512Device",
                    new XAttribute("busAddress", info.BusAddress), new XAttribute("deviceType", info.DeviceType),
                    new XAttribute("subDeviceType", info.SubDeviceType), new XAttribute("topologyNodeType", info.TopologyNodeType ?? ""),
                    new XAttribute("classId", result.ClassId ?? ""),
                    result.Blocks.Select(b => new XElement(Device + "RK512BlockData", new XAttribute("blockId", b.Key), new XAttribute("blockData", ToHex(b.Value))))))
                .ToString(SaveOptions.DisableFormatting);
        }
    }
}
