// Stands in for a business object of the CDS module server: one scanner. It keeps its parameters (bus address and the
// register blocks read from the device) in the XML it saves and loads, and runs upload, download and its function
// asynchronously: RK512 transactions it sends through the DTM (ICDSBOWrapper) and the comm DTM to the controller,
// completed through the DTM's status object. A guest's requests on its channel go out on its own connection.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace FDTCDSModuleWrapperInterface.Server
{
	public class CDSBusinessObject : ICDSBusinessObject, ICDSBusinessObject2
	{
		internal const string PresentationProgId = "CDSServer.DeviceData";
		internal const string IdentifyFunction = "101";
		private static readonly XNamespace Comm = "x-schema:RK512CommunicationSchema.xml";
		private static readonly int[] UploadBlocks = { 3, 9, 20, 22 };
		private const int ConfigurationBlock = 20;
		private const int GuestBusAddress = 8;

		private sealed class Job
		{
			public IAsyncStatus Status;
			public string Operations;
			public string GuestReference;
		}

		private readonly object _sync = new object();
		private readonly SortedDictionary<int, string> _blocks = new SortedDictionary<int, string>();
		private readonly Dictionary<string, string> _children = new Dictionary<string, string>();
		private readonly Dictionary<string, int> _guests = new Dictionary<string, int>();
		private readonly Queue<Job> _jobs = new Queue<Job>();
		private ICDSBOWrapper _wrapper;
		private string _reference;
		private IAsyncStatus _stopStatus;
		private bool _dirty;

		public CDSBusinessObject(string deviceType)
		{
			DeviceType = deviceType;
		}

		public string DeviceType { get; private set; }
		public int BusAddress { get; private set; }

		/// <summary>The data changed (raised on any thread).</summary>
		public event Action DataChanged;

		#region Data and persistence

		internal static CDSBusinessObject FromXml(string xml)
		{
			XElement device = XElement.Parse(xml);
			CDSBusinessObject bo = new CDSBusinessObject((string)device.Attribute("deviceType"));
			bo.BusAddress = (int)device.Attribute("busAddress");
			foreach (XElement block in device.Elements("Block"))
				bo._blocks[(int)block.Attribute("id")] = (string)block.Attribute("data");
			return bo;
		}

		private string ToXml()
		{
			lock (_sync)
				return new XElement("CDSDevice", new XAttribute("deviceType", DeviceType), new XAttribute("busAddress", BusAddress),
					_blocks.Select(b => new XElement("Block", new XAttribute("id", b.Key), new XAttribute("data", b.Value)))).ToString(SaveOptions.DisableFormatting);
		}

		/// <summary>Takes bus address and blocks of the comm DTM's scan result (RK512Device / RK512BlockData); other values (no scan) are ignored.</summary>
		internal void ApplyScan(string scanData)
		{
			XElement device;
			try { device = XElement.Parse(scanData).DescendantsAndSelf().FirstOrDefault(e => e.Name.LocalName == "RK512Device"); }
			catch (System.Xml.XmlException) { return; }
			if (device == null)
				return;
			lock (_sync)
			{
				BusAddress = (int)device.Attribute("busAddress");
				foreach (XElement block in device.Elements().Where(e => e.Name.LocalName == "RK512BlockData"))
					_blocks[(int)block.Attribute("blockId")] = (string)block.Attribute("blockData");
			}
			Changed();
		}

		private void Changed()
		{
			_dirty = true;
			DataChanged?.Invoke();
		}

		/// <summary>The device's data as the presentation object shows it.</summary>
		public string Describe()
		{
			lock (_sync)
			{
				List<string> lines = new List<string> { "Device type: " + DeviceType, "Bus address: " + BusAddress };
				string release;
				if (_blocks.TryGetValue(22, out release) && release.Length >= 4)
					lines.Add(string.Format(CultureInfo.InvariantCulture, "Software release: {0}.{1:00}", Convert.ToInt32(release.Substring(2, 2), 16), Convert.ToInt32(release.Substring(0, 2), 16)));
				lines.AddRange(_blocks.Select(b => "Block " + b.Key + ": " + b.Value));
				return string.Join(Environment.NewLine, lines);
			}
		}

		public void Save(ref string deviceXml)
		{
			deviceXml = ToXml();
			_dirty = false;
		}

		public int GetParameters(ref string parameters)
		{
			parameters = ToXml();
			return 0;
		}

		public int GetDocumentation(ref string documentation)
		{
			documentation = new XElement("Documentation", new XAttribute("deviceType", DeviceType), new XAttribute("busAddress", BusAddress)).ToString();
			return 0;
		}

		public bool IsDirty() => _dirty;

		public bool DownloadSupported(out string information)
		{
			information = "Configuration block " + ConfigurationBlock;
			return true;
		}

		public void GetOnlineSummary(ref string kind, out string summary, out bool containsErrors)
		{
			summary = Describe();
			containsErrors = false;
		}

		public void GetMonitoringData(ref string request, out string data)
		{
			data = "";
		}

		#endregion

		#region Life cycle, functions

		public void Init(ICDSBOWrapper wrapper) => _wrapper = wrapper;
		public bool CheckInitialized() => _wrapper != null;
		public void SetLanguage(int languageId) { }
		public void EnablePrivateDialogs() { }
		public void DisablePrivateDialogs() { }

		public void ReleaseComponents()
		{
			_wrapper = null;
		}

		public int ReleaseRequest(IAsyncStatus status)
		{
			Complete(status, true);
			return 0;
		}

		public void GetFunctions(out string functionsXml)
		{
			functionsXml = "<FDT xmlns=\"x-schema:DTMFunctionsSchema.xml\" xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\" xmlns:appId=\"x-schema:FDTApplicationIdSchema.xml\"><Functions>"
				+ "<StandardFunction functionId=\"100\" label=\"Device data\" fdt:name=\"Device data\"><appId:ApplicationId applicationId=\"fdtOfflineParameterize\"/></StandardFunction>"
				+ "<Function functionId=\"" + IdentifyFunction + "\" label=\"Identify\" fdt:name=\"Identify\" hasGUI=\"false\"/>"
				+ "</Functions></FDT>";
		}

		public void GetFunctionProgID(string functionId, out string progId)
		{
			progId = PresentationProgId;
		}

		#endregion

		#region Topology

		public bool AddChildPossible(ref string fdtName)
		{
			lock (_sync)
				return _children.Count == 0;
		}

		/// <summary>One guest, of a type the catalogue allows for this host.</summary>
		public bool ValidateAddChild(ref string systemTag, ref string deviceName, ref string channel)
		{
			string name = deviceName;
			return AddChildPossible(ref name) && CDSFactory.GuestsOf(DeviceType).Contains(deviceName);
		}

		public void OnAddChild(ref string systemTag, ref string channel)
		{
			lock (_sync)
				_children[systemTag] = channel;
		}

		public bool ValidateRemoveChild(ref string systemTag) => true;

		public void OnRemoveChild(ref string systemTag)
		{
			lock (_sync)
				_children.Remove(systemTag);
		}

		#endregion

		#region Requests and transactions

		public void StartCommunication(string protocols, int busAddress)
		{
			lock (_sync)
			{
				_reference = null;
				if (busAddress > 0)
					BusAddress = busAddress;
			}
		}

		public int UploadRequest(IAsyncStatus status) => Start(status, string.Concat(UploadBlocks.Select(id => "<ReadBlock blockId=\"" + id + "\"/>")), null);

		public int DownloadRequest(IAsyncStatus status)
		{
			string data;
			lock (_sync)
				_blocks.TryGetValue(ConfigurationBlock, out data);
			return data == null ? -1 : Start(status, "<WriteBlock blockId=\"" + ConfigurationBlock + "\" blockData=\"" + data + "\"/>", null);
		}

		public int InvokeFunction(string functionId, IAsyncStatus status)
		{
			return functionId == IdentifyFunction ? Start(status, "<ReadBlock blockId=\"9\"/><ReadBlock blockId=\"22\"/>", null) : -1;
		}

		public int StopCommunicationRequest(IAsyncStatus status)
		{
			ICommTransaction transaction = null;
			lock (_sync)
			{
				if (_reference != null)
				{
					_stopStatus = status;
					transaction = NewTransaction("<DisconnectRequest communicationReference=\"" + _reference + "\"/>");
				}
			}
			if (transaction == null || _wrapper.DisconnectRequest(transaction) != 0)
			{
				lock (_sync)
					_reference = null;
				Complete(status, true);
			}
			return 0;
		}

		public void OnDisconnectResponse(ICommTransaction transaction)
		{
			IAsyncStatus status;
			lock (_sync)
			{
				_reference = null;
				status = _stopStatus;
				_stopStatus = null;
			}
			if (status != null)
				Complete(status, true);
		}

		public void OnConnectResponse(ICommTransaction transaction)
		{
			XElement response = Response(transaction, "ConnectResponse");
			string reference = (string)response?.Attribute("communicationReference");
			lock (_sync)
			{
				_reference = string.IsNullOrEmpty(reference) ? null : reference;
				if (BusAddress == 0 && _reference != null)
					BusAddress = (int?)response.Attribute("busAddress") ?? 0; // a guest learns its address from its host
			}
			if (string.IsNullOrEmpty(reference))
				Finish(false);
			else
				Next();
		}

		public void OnTransactionResponse(ICommTransaction transaction)
		{
			XElement response = Response(transaction, "TransactionResponse");
			bool ok = response != null && response.Attribute("error") == null;
			Job job;
			lock (_sync)
			{
				job = _jobs.Count > 0 ? _jobs.Peek() : null;
				if (ok && job != null && job.GuestReference == null)
				{
					foreach (XElement read in response.Elements(Comm + "ReadBlock"))
						_blocks[(int)read.Attribute("blockId")] = (string)read.Attribute("blockData");
				}
			}
			if (job != null && job.GuestReference != null && response != null)
			{
				response.SetAttributeValue("communicationReference", job.GuestReference);
				string xml = response.Parent.ToString(SaveOptions.DisableFormatting);
				((ICommTransaction)job.Status).SetResponseData(ref xml);
				ok = true;
			}
			else if (ok && response.Elements(Comm + "ReadBlock").Any())
			{
				Changed();
				_wrapper?.OnParameterChanged();
			}
			Finish(ok);
		}

		/// <summary>A guest's connection on the channel: answered here, its transactions go out on this object's own connection.</summary>
		public void ChannelConnectRequest(ref string channel, ICommTransaction transaction)
		{
			// A host's guest answers at bus address 8 (the scanner handlers' rules) unless the guest names its own.
			int busAddress = (int?)Request(transaction, "ConnectRequest")?.Attribute("busAddress") ?? 0;
			if (busAddress == 0)
				busAddress = GuestBusAddress;
			string reference = Guid.NewGuid().ToString("B");
			lock (_sync)
				_guests[reference] = busAddress;
			Answer(transaction, new XElement(Comm + "ConnectResponse", new XAttribute("communicationReference", reference), new XAttribute("busAddress", busAddress)));
		}

		public void ChannelDisconnectRequest(ref string channel, ICommTransaction transaction)
		{
			string reference = (string)Request(transaction, "DisconnectRequest")?.Attribute("communicationReference") ?? "";
			lock (_sync)
				_guests.Remove(reference);
			Answer(transaction, new XElement(Comm + "DisconnectResponse", new XAttribute("communicationReference", reference)));
		}

		public void ChannelTransactionRequest(ref string channel, ICommTransaction transaction)
		{
			XElement request = Request(transaction, "TransactionRequest");
			string reference = (string)request?.Attribute("communicationReference") ?? "";
			int busAddress;
			lock (_sync)
			{
				if (!_guests.TryGetValue(reference, out busAddress))
					busAddress = -1;
			}
			if (busAddress < 0)
			{
				Complete(transaction, false);
				return;
			}
			foreach (XElement operation in request.Elements().Where(e => e.Attribute("busAddress") == null))
				operation.SetAttributeValue("busAddress", busAddress);
			Start(transaction, string.Concat(request.Elements().Select(e => e.ToString(SaveOptions.DisableFormatting))), reference);
		}

		private int Start(IAsyncStatus status, string operations, string guestReference)
		{
			lock (_sync)
			{
				if (_wrapper == null)
					return -1;
				_jobs.Enqueue(new Job { Status = status, Operations = operations, GuestReference = guestReference });
				if (_jobs.Count > 1)
					return 0; // runs when the one before it is done
			}
			Next();
			return 0;
		}

		/// <summary>Sends the first waiting job's transaction, connecting first when there is no connection.</summary>
		private void Next()
		{
			Job job;
			string reference;
			lock (_sync)
			{
				if (_jobs.Count == 0)
					return;
				job = _jobs.Peek();
				reference = _reference;
			}
			ICDSBOWrapper wrapper = _wrapper;
			bool sent;
			if (reference == null)
			{
				string protocol = CDSFactory.RK512BusCategory;
				sent = wrapper != null && wrapper.ConnectRequest(NewTransaction("<ConnectRequest busAddress=\"" + BusAddress + "\"/>"), ref protocol) == 0;
			}
			else
			{
				sent = wrapper != null && wrapper.TransactionRequest(NewTransaction("<TransactionRequest communicationReference=\"" + reference + "\">" + job.Operations + "</TransactionRequest>")) == 0;
			}
			if (!sent)
				Finish(false);
		}

		private void Finish(bool ok)
		{
			Job job;
			lock (_sync)
			{
				if (_jobs.Count == 0)
					return;
				job = _jobs.Dequeue();
			}
			Complete(job.Status, ok);
			Next();
		}

		private static void Complete(IAsyncStatus status, bool ok)
		{
			status.SetResult(ok ? enumAsyncResult.RESULT_DTM_OK : enumAsyncResult.RESULT_DTM_ERROR);
			status.SetStatus(ok ? enumAsyncStatus.StatusDtmAccept : enumAsyncStatus.StatusDtmDeny);
		}

		private static void Answer(ICommTransaction transaction, XElement response)
		{
			string xml = new XElement(Comm + "FDT", response).ToString(SaveOptions.DisableFormatting);
			transaction.SetResponseData(ref xml);
			Complete(transaction, true);
		}

		private ICommTransaction NewTransaction(string body)
		{
			object transaction;
			_wrapper.GetAsyncEvent(out transaction);
			string xml = "<FDT xmlns=\"" + Comm.NamespaceName + "\">" + body + "</FDT>";
			((ICommTransaction)transaction).SetRequestData(ref xml);
			return (ICommTransaction)transaction;
		}

		private static XElement Request(ICommTransaction transaction, string name)
		{
			string xml;
			transaction.GetRequestData(out xml);
			return Find(xml, name);
		}

		private static XElement Response(ICommTransaction transaction, string name)
		{
			string xml;
			transaction.GetResponseData(out xml);
			return Find(xml, name);
		}

		private static XElement Find(string xml, string name)
		{
			try { return XDocument.Parse(xml).Descendants().FirstOrDefault(e => e.Name.LocalName == name); }
			catch (Exception) { return null; }
		}

		#endregion
	}
}
