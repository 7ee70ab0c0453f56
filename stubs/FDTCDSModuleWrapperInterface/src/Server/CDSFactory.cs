// Stands in for the CDS module server (the COM server of class 6C8087C4-…) that the CDS DTM (010) creates:
// its factory with the device catalogue of the scanners the RK512 comm DTM's scan reports
// (device types of 024's scanner handlers). A plain managed class; 010 finds it by its [Guid].
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml.Linq;

namespace FDTCDSModuleWrapperInterface.Server
{
	[ComVisible(true)]
	[Guid("6C8087C4-5991-419F-8633-4D39F1412BED")]
	[ClassInterface(ClassInterfaceType.None)]
	public class CDSFactory : ICDSFactory
	{
		internal const string RK512BusCategory = "D11D6D03-A90D-412C-B797-29ECE8FF2D87";
		/// <summary>The safety station's EFI channels (the CDS DTM's protocol id).</summary>
		internal const string EfiBusCategory = "B0B2042D-5382-43F7-AFE1-832C45A4102A";
		internal static readonly XNamespace Ns = "x-schema:FdtModuleCatalogSchema.xml";

		/// <summary>
		/// Every scanner type is a host at bus address 7 with one channel for its guest at 8 (Guest: the types allowed there);
		/// it sits on the RK512 bus or on a safety station's EFI channel.
		/// </summary>
		internal static readonly XElement Catalogue = new XElement(Ns + "FdtModuleCatalog", new XElement(Ns + "Devices",
			Device("S3000", "S3000", "S300", "S300 Mini"),
			Device("S3000 ColdStore", "S3000 ColdStore"),
			Device("S300", "S300", "S300 Mini"),
			Device("S300 Mini")));

		private static XElement Device(string name, params string[] guests)
		{
			return new XElement(Ns + "Device", new XAttribute("Name", name), new XAttribute("Version", "1.0"),
				new XElement(Ns + "BusCategories", new XElement(Ns + "BusCategory", new XAttribute("Guid", RK512BusCategory), new XAttribute("Name", "RK512"), new XAttribute("CommunicationType", "Required")),
					new XElement(Ns + "BusCategory", new XAttribute("Guid", EfiBusCategory), new XAttribute("Name", "EFI"), new XAttribute("CommunicationType", "Required"))),
				new XElement(Ns + "SupportedLanguages", new XElement(Ns + "SupportedLanguage", new XAttribute("Lcid", "1033")), new XElement(Ns + "SupportedLanguage", new XAttribute("Lcid", "1031"))),
				new XElement(Ns + "FdtChannels", new XElement(Ns + "FdtChannel", new XAttribute("Name", "Guest"), new XAttribute("BusCategory", RK512BusCategory))),
				guests.Select(g => new XElement(Ns + "Guest", new XAttribute("Name", g))));
		}

		internal static string[] GuestsOf(string deviceType)
		{
			return Catalogue.Descendants(Ns + "Device").Where(d => (string)d.Attribute("Name") == deviceType)
				.SelectMany(d => d.Elements(Ns + "Guest")).Select(g => (string)g.Attribute("Name")).ToArray();
		}

		public void GetDeviceCatalogueInformation(ref string catalogueXml)
		{
			catalogueXml = Catalogue.ToString();
		}

		public void CreateInstance(string deviceName, string systemTag, out object businessObject)
		{
			bool known = Catalogue.Descendants(Ns + "Device").Any(d => (string)d.Attribute("Name") == deviceName);
			businessObject = known ? new CDSBusinessObject(deviceName) : null;
		}

		public void Load(string deviceXml, string systemTag, out object businessObject)
		{
			businessObject = CDSBusinessObject.FromXml(deviceXml);
		}

		public void SetInitialDeviceConfig(ref string scanData, ICDSBusinessObject businessObject)
		{
			(businessObject as CDSBusinessObject)?.ApplyScan(scanData);
		}

		public bool AddChildPossible(ref string fdtName, ICDSBusinessObject businessObject)
		{
			CDSBusinessObject bo = businessObject as CDSBusinessObject;
			return bo != null && GuestsOf(bo.DeviceType).Contains(fdtName);
		}
	}
}
