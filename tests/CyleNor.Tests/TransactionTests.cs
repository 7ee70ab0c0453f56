/*
 * Tests the transaction queue and the communication engine of a TestDtm connected to a FakeFrame.
 * The engine tests request transactions while offline, which makes the DTM connect. They then
 * answer the connect through OnConnectResponse and each sent transaction through
 * OnTransactionResponse with the ids in frame.Sent. Finally they check the callback order and the
 * DTM state. Recorder collects the invoke id of each answered transaction.
 */
using System;
using System.Collections.Generic;
using CWBaseDefinitions;
using Xunit;

namespace CyleNor.Tests
{
    public class TransactionTests
    {
        [Fact]
        public void QueueTakesTransactionInfosOfAnyKindAndRefusesOtherObjects()
        {
            var queue = new TransactionQueue();
            queue.Enqueue(new BaseTransactionInfo("frame"));
            queue.Enqueue(new HARTTransactionInfo(null, "id", 3, ""));
            Assert.Equal(2, queue.Count);
            // Any object that is not a transaction info is expected to throw a plain Exception.
            Assert.Throws<Exception>(() => queue.Enqueue("not a transaction"));
        }

        [Fact]
        public void EngineServesTheHighestPriorityFirstButAtMostThreeBlocksOfAQueueInARow()
        {
            var frame = new FakeFrame();
            var dtm = TestDtm.Configured(frame);
            // Online validation is off in this test, while the release test below keeps it on.
            dtm.Configuration.OnlineValidationState = false;
            Assert.True(dtm.SetCommunication(frame));
            var comm = (CWBaseCommFDTCommEvents)dtm.CommModule;

            var order = new List<string>();
            var callback = new Recorder(order);
            // Each call queues a one-transaction queue under a new GUID string. The name is the
            // invoke id, so Recorder's list can be compared with the expected order.
            Action<string, TRANSACTION_PRIORITY> request = (name, priority) =>
                Assert.True(comm.TransactionRequest(new TransactionQueue(new HARTTransactionInfo(null, name, 1, "")),
                                                    callback, priority, TRANSACTION_TYPE.STANDARD, Guid.NewGuid().ToString(), null));
            request("n", TRANSACTION_PRIORITY.NORMAL);           // connects first
            Assert.Equal(FDT_STATE.GOINGONLINE, dtm.CurrentState);
            request("h", TRANSACTION_PRIORITY.HIGH);
            foreach (var name in new[] { "x1", "x2", "x3", "x4" })
                request(name, TRANSACTION_PRIORITY.HIGHEST);

            dtm.OnConnectResponse(frame.ConnectInvokeId, "<FDT xmlns=\"x-schema:FDTHARTCommunicationSchema.xml\">" +
                                  "<ConnectResponse communicationReference=\"6f1c9ad5-2b1e-4c38-9a55-0d3c4f1e2b7a\"/></FDT>");
            Assert.Equal(FDT_STATE.ONLINE, dtm.CurrentState);
            // Six requests were queued, so the six sent invoke ids are answered in the order they
            // went out.
            for (int i = 0; i < 6; i++)
                dtm.OnTransactionResponse(frame.Sent[i], CWHARTXMLConverter.BuildHARTDataExchangeResponseFrame("1", "", "", "0", "0"));

            // Worked order: the HIGHEST blocks go first, but after three in a row (x1 to x3) the
            // HIGH block h is served. Then x4 follows, and the NORMAL n comes last even though it
            // triggered the connect.
            Assert.Equal(new[] { "x1", "x2", "x3", "h", "x4", "n" }, order);
        }

        [Fact]
        public void AnUploadRequestThatThrowsIsCancelledAndReleasesTheDatasetLock()
        {
            var frame = new FakeFrame();
            var dtm = TestDtm.Configured(frame, new ThrowingComm());
            Assert.True(dtm.SetCommunication(frame));

            // UploadRequest returns false because the handler throws. The lock must be released,
            // and a later OnUploadFinished for the same id is refused.
            Assert.False(dtm.UploadRequest("u1", "FDT"));
            Assert.False(dtm.HasDatasetLock);
            Assert.False(dtm.Events.OnUploadFinished("u1", true));
        }

        [Fact]
        public void ReleaseAfterValidationDisconnectsAndARefusedDisconnectReturnsOnline()
        {
            var frame = new FakeFrame();
            var dtm = TestDtm.Configured(frame);
            Assert.True(dtm.SetCommunication(frame));
            var comm = (CWBaseCommFDTCommEvents)dtm.CommModule;
            Assert.True(comm.TransactionRequest(new TransactionQueue(new HARTTransactionInfo(null, "n", 1, "")), new Recorder(new List<string>()),
                                                TRANSACTION_PRIORITY.NORMAL, TRANSACTION_TYPE.STANDARD, Guid.NewGuid().ToString(), null));
            dtm.OnConnectResponse(frame.ConnectInvokeId, "<FDT xmlns=\"x-schema:FDTHARTCommunicationSchema.xml\">" +
                                  "<ConnectResponse communicationReference=\"6f1c9ad5-2b1e-4c38-9a55-0d3c4f1e2b7a\"/></FDT>");
            Assert.Equal(FDT_STATE.ONLINE, dtm.CurrentState);    // validated, "n" sent

            // Release is requested while n is still outstanding. Only after n's response does the
            // DTM report GOINGOFFLINE.
            Assert.True(dtm.PrepareToReleaseCommunication());
            dtm.OnTransactionResponse(frame.Sent[0], CWHARTXMLConverter.BuildHARTDataExchangeResponseFrame("1", "", "", "0", "0"));
            Assert.Equal(FDT_STATE.GOINGOFFLINE, dtm.CurrentState);

            // A disconnect answer carrying an FDTCommunicationError counts as refused, so the DTM
            // returns to ONLINE.
            dtm.OnDisconnectResponse("x", "<FDT xmlns=\"x-schema:FDTHARTCommunicationSchema.xml\" xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\">" +
                                     "<fdt:FDTCommunicationError/></FDT>");
            Assert.Equal(FDT_STATE.ONLINE, dtm.CurrentState);
        }

        /// <summary>
        /// Records only invoke ids and ignores block state changes.
        /// </summary>
        private class Recorder : ITransactionCallback
        {
            private readonly List<string> _order;
            public Recorder(List<string> order) { _order = order; }
            public void OnTransactionResponse(BaseTransactionInfo info) { _order.Add(info.InvokeID); }
            public void OnTransactionBlockStateChange(TransactionBlock block, TBLOCK_STATE state) { }
        }
    }
}
