/*
 * Supplies the minimal device DTM for the CyleNor tests, with its business object, communication
 * modules and a fake frame. TestDtm wires TestComm, or a given comm, and TestBO into the base
 * class, and answers information, parameter, function and documentation requests with fixed
 * values. Configured runs the frame-side lifecycle in order: InitNew, Environment, InitNew with a
 * device type, then Config. FakeFrame is the container, the event sink and the parent channel's
 * communication at once. It logs error and online-state events and records the invoke ids of
 * connect and transaction requests, which the transaction tests use to answer them.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using CWBaseDefinitions;
using CyleNor;
using Jigfdt.Fdt100;

namespace CyleNor.Tests
{
    /// <summary>Smallest concrete device DTM on the 002 base classes, with one variable "Speed" (id 1).</summary>
    [ComVisible(true), Guid("5B0E3C51-1A55-4A43-9C3E-2F7A8D1B9E01")]
    public class TestDtm : CWDeviceDTM
    {
        /// <summary>
        /// Optional hook called by CalculateFunctions to add functions to the FunctionInfo. When it
        /// is null, no functions are added.
        /// </summary>
        public Action<FunctionInfo> Functions_;

        public TestDtm() : this(new TestComm()) { }

        public TestDtm(CWBaseComm comm)
        {
            InitializeComponents(comm, new TestBO());
            // EXPORT.ALL is set after the components are initialised. The parameter test then
            // reads the variable Speed from the exported document.
            Configuration.ExportMode = EXPORT.ALL;
        }

        protected override void HandleIDtmInformation_GetInformation(ref InformationInfo info)
        {
            // This name, READWRITE access and date are what the information and documentation
            // tests expect back.
            info.Initialize("TestDtm", "Vendor", DTMACCESS.READWRITE, "1.0", new DateTime(2020, 1, 2));
            info.AddDeviceType(new DeviceTypeInfo("Dev", "Vendor", "1", "2", "0", DTMACCESS.READWRITE, "1.0", new DateTime(2020, 1, 2)));
        }

        protected override bool CalculateParameters(ref ParameterInfo parameters)
        {
            parameters.Initialize("TestDtm", "Vendor", DTMACCESS.READWRITE, "1.0", new DateTime(2020, 1, 2));
            parameters.AddLanguage(LANGUAGE_ID.ENGLISH);
            return true;
        }

        protected override bool CalculateFunctions(ref FunctionInfo info)
        {
            // Returns true even with no hook set, so an empty function list still counts as
            // success.
            Functions_?.Invoke(info);
            return true;
        }

        protected override bool HandleIDtmDocumentation_GetDocumentation(string call, int functionId, ref string doc)
        {
            // The function call text and id are ignored. The documentation always uses the offline
            // dataset and the title "Report".
            doc = CreateDocumentation("Report", "GLOBAL", DATASET.OFFLINE);
            return true;
        }

        /// <summary>Frame side: create, enable, init and configure the DTM.</summary>
        public static TestDtm Configured(FakeFrame frame)
        {
            return Configured(frame, new TestComm());
        }

        public static TestDtm Configured(FakeFrame frame, CWBaseComm comm)
        {
            // The parameterless InitNew runs before Environment and the typed InitNew. Any step
            // returning false throws through the private Assert, so a caller gets either a fully
            // configured DTM or an exception.
            var dtm = new TestDtm(comm);
            dtm.InitNew();
            Assert(dtm.Environment("dtm1", frame));
            // The device type document names "Dev", matching the device type that
            // HandleIDtmInformation_GetInformation adds.
            Assert(dtm.InitNew("<FDT xmlns=\"x-schema:DTMDeviceTypeSchema.xml\" xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\">" +
                               "<fdt:DtmDeviceType><fdt:VersionInformation name=\"Dev\"/></fdt:DtmDeviceType></FDT>"));
            Assert(dtm.Config("<FDT xmlns=\"x-schema:FDTUserInformationSchema.xml\"><FDTUserInformation userLevel=\"PlanningEngineer\" userName=\"u\"/></FDT>"));
            return dtm;
        }

        /// <summary>
        /// Only the name resembles a test assertion: it is a plain guard throwing
        /// InvalidOperationException, and this file does not import xUnit.
        /// </summary>
        private static void Assert(bool ok) { if (!ok) throw new InvalidOperationException("lifecycle step refused"); }
    }

    public class TestBO : CWCustomBusinessObject
    {
        public override void InitializeDataSet(string name)
        {
            // Offline and online datasets are set before base.InitializeDataSet runs. Then object
            // 1 (Speed, persistent, 5 rpm) and object 2 (Main, not persistent) are added.
            SetDataSet(new CWBaseDataSet(), new CWBaseDataSet());
            base.InitializeDataSet(name);
            AddObject(1, new CWGenericDataType("Speed", 5, "rpm", PERSISTENT.VALUE), null);
            AddObject(2, new CWGenericDataType("Main", 0, "", PERSISTENT.NOTHING), null);
        }
    }

    public class TestComm : CWBaseDeviceComm
    {
        /// <summary>
        /// Uses the HART converter so the transaction tests can answer requests with HART data
        /// exchange response frames.
        /// </summary>
        public TestComm() : base(false) { SetXMLConverter = new CWHARTXMLConverter(); }
        /// <summary>
        /// Validation has no transactions and reports success, and upload and download add none.
        /// </summary>
        protected override bool GetValidationTransactions(ref TransactionQueue q, ref ITransactionCallback cb) { return true; }
        protected override void GetUploadTransactions(ref TransactionQueue q, ref ITransactionCallback cb) { }
        protected override void GetDownloadTransactions(ref TransactionQueue q, ref ITransactionCallback cb) { }
    }

    public class ThrowingComm : TestComm
    {
        /// <summary>
        /// Throws from the upload handler so the upload test can check that the request is
        /// cancelled and the dataset lock released.
        /// </summary>
        protected override bool HandleIDtmOnlineParameter_UploadRequest(string invokeId, string parameterPath) { throw new InvalidOperationException("upload"); }
    }

    /// <summary>The frame (container, events) and the parent channel's communication, recording the calls.</summary>
    public class FakeFrame : IFdtContainer, IDtmEvents, IFdtCommunication
    {
        /// <summary>
        /// Log holds "error ..." and "online ..." entries. Sent holds the invoke ids of transaction
        /// requests in the order they were sent.
        /// </summary>
        public readonly List<string> Log = new List<string>();
        public readonly List<string> Sent = new List<string>();
        /// <summary>
        /// Invoke id of the latest ConnectRequest, which tests pass to OnConnectResponse.
        /// </summary>
        public string ConnectInvokeId;

        public string GetXmlSchemaPath() { return ""; }
        public bool LockDataSet(string systemTag) { return true; }
        public bool UnlockDataSet(string systemTag) { return true; }
        public bool SaveRequest(string systemTag) { return true; }

        public void OnApplicationClosed(string invokeId) { }
        public void OnDownloadFinished(string invokeId, bool success) { }
        public void OnErrorMessage(string systemTag, string msg) { Log.Add("error " + msg); }
        public void OnFunctionChanged(string systemTag) { }
        public void OnInvokedFunctionFinished(string invokeId, bool success) { }
        public void OnOnlineStateChanged(string systemTag, bool online) { Log.Add("online " + online); }
        public void OnParameterChanged(string systemTag, string parameter) { }
        public void OnPreparedToRelease(string systemTag) { }
        public void OnPreparedToReleaseCommunication(string systemTag) { }
        public void OnProgress(string systemTag, string title, short percent, bool show) { }
        public void OnScanResponse(string invokeId, string response) { }
        public void OnUploadFinished(string invokeId, bool success) { }

        public void Abort(string communicationReference) { }
        /// <summary>
        /// Accepts every connect at once; the answer only arrives when a test calls
        /// OnConnectResponse.
        /// </summary>
        public bool ConnectRequest(IFdtCommunicationEvents callBack, string invokeId, string protocolId, string fieldbusFrame) { ConnectInvokeId = invokeId; return true; }
        public bool DisconnectRequest(string invokeId, string fieldbusFrame) { return true; }
        public string GetSupportedProtocols() { return ""; }
        public bool SequenceBegin(string fieldbusFrame) { return true; }
        public bool SequenceEnd(string fieldbusFrame) { return true; }
        public bool SequenceStart(string fieldbusFrame) { return true; }
        /// <summary>
        /// Only records the invoke id; the response arrives when a test passes that id to
        /// OnTransactionResponse.
        /// </summary>
        public bool TransactionRequest(string invokeId, string fieldbusFrame) { Sent.Add(invokeId); return true; }
    }
}
