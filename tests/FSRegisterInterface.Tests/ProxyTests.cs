/*
 * Tests the serial communication proxy against the "RK512" channel of a communication DTM brought
 * online at a simulated controller. OnlineRK512Channel takes the DTM through its lifecycle in a
 * fixed order: Environment, InitNew, Config, server configuration, then SetCommunication. It
 * asserts each step and returns the channel named "RK512". Wait turns the proxy's callback-style
 * requests into blocking calls bounded by Timeout. The test connects, writes four bytes, reads
 * them back, then reads at another bus address and expects a device error. Frame is the do-nothing
 * container and event sink the DTM is given.
 */
using System;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Jigfdt.Fdt100;
using Norvatec.SyteVo.FSRegisterInterface.RK512SerialCommProxy;
using SolsaTra.V1.RK512;
using Xunit;
using CommDtm = Norvatec.CommDtm.RK512CommDtm.ModDtmMain;

namespace FSRegisterInterface.Tests
{
    /// <summary>The proxy on the RK512 channel of the communication DTM 022, whose comm server talks to the simulated controller.</summary>
    public class ProxyTests
    {
        /// <summary>
        /// Milliseconds. The proxy requests get it as their timeout, and Wait uses it as the
        /// longest time it blocks for a callback.
        /// </summary>
        private const int Timeout = 5000;

        /// <summary>
        /// Every step is asserted, so the test stops at the first lifecycle call the DTM refuses
        /// rather than failing later on a half-set-up channel.
        /// </summary>
        private static IFdtCommunication OnlineRK512Channel()
        {
            // A WinForms synchronization context is installed on the test thread before the DTM is
            // created, so the DTM finds one when it is set up.
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            var frame = new Frame();
            var dtm = new CommDtm();
            dtm.InitNew();
            var idtm = (IDtm)dtm;
            // Environment gives the DTM its system tag "comm" and the Frame as container, and the
            // later InitNew and Config calls come after it.
            Assert.True(idtm.Environment("comm", frame));
            Assert.True(idtm.InitNew("<FDT xmlns=\"x-schema:DTMDeviceTypeSchema.xml\" xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\">" +
                                     "<fdt:DtmDeviceType><fdt:VersionInformation name=\"MELSEC Communication DTM\"/></fdt:DtmDeviceType></FDT>"));
            Assert.True(idtm.Config("<FDT xmlns=\"x-schema:FDTUserInformationSchema.xml\"><FDTUserInformation userLevel=\"PlanningEngineer\" userName=\"u\"/></FDT>"));
            // The comm server is reached through a non-public instance property. If that property
            // is renamed, GetProperty returns null and the GetValue call throws.
            var server = (Norvatec.RK512CommServer.Common.IRK512CommServer)typeof(CommDtm)
                .GetProperty("RK512CommServer", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(dtm);
            // Called through dynamic, so SetConfiguration binds at run time on the server's actual
            // type. The configuration names port "SIM" with both baud rates at 9600.
            Assert.True(((dynamic)server).SetConfiguration("<RK512Configuration portName=\"SIM\" lastBaudRate=\"9600\" auxBaudRate=\"9600\"/>"));
            Assert.True(idtm.SetCommunication(null));   // the communication DTM goes online here
            // Confirms the state the comment above describes before the channel is taken.
            Assert.Equal(CWBaseDefinitions.FDT_STATE.ONLINE, dtm.CurrentState);
            // get_Item takes its key by ref, so the name must sit in an object variable; a string
            // literal cannot be passed by ref.
            object name = "RK512";
            return (IFdtCommunication)((IDtmChannel)dtm).GetChannels().get_Item(ref name);
        }

        /// <summary>
        /// start receives the completion callback. Wait blocks until that callback runs or Timeout
        /// passes, and returns the value passed to it. If start completes at once, the event is
        /// already set and WaitOne returns immediately. If the callback never runs, the Assert
        /// fails instead of returning default(T).
        /// </summary>
        private static T Wait<T>(Action<Action<T>> start)
        {
            var done = new ManualResetEvent(false);
            var result = default(T);
            // result is stored before Set, so the value is in place when WaitOne lets the caller
            // go on.
            start(r => { result = r; done.Set(); });
            Assert.True(done.WaitOne(Timeout));
            return result;
        }

        [Fact]
        public void BlockIsWrittenAndReadBackAndAnEmptyAddressFails()
        {
            var proxy = new RK512SerialCommunicationProxy(OnlineRK512Channel(), "D11D6D03-A90D-412c-B797-29ECE8FF2D87", "Head");

            // Each request must return true when issued and report error code 0 through its
            // callback. The 7 stands where the failing read below passes 5, which the error text
            // calls the bus address.
            Assert.Equal(0, Wait<int>(r => Assert.True(proxy.ConnectRequest((e, b, s) => r(e), Timeout, 7, 0))));
            // The first callback of WriteDataBlock is ignored. Only the second, with its error
            // code, ends the wait.
            Assert.Equal(0, Wait<int>(r => Assert.True(proxy.WriteDataBlock(e => { }, e => r(e), Timeout, 7, 0, 10, 0, 0,
                DeviceChannel.ChannelA, new byte[] { 0x12, 0x34, 0x56, 0x78 }))));
            byte[] data = null;
            // The first callback stores the bytes read, and the second, with the error code, ends
            // the wait.
            Assert.Equal(0, Wait<int>(r => Assert.True(proxy.ReadDataBlock((d, e) => data = d, e => r(e), Timeout, 7, 0, 10, 0,
                DeviceChannel.ChannelA, 0, 4))));
            // The four bytes written come back unchanged from a read with the same addressing
            // arguments.
            Assert.Equal(new byte[] { 0x12, 0x34, 0x56, 0x78 }, data);

            // The same read with bus address 5 in place of 7 must end with ErrorDevice instead of
            // 0.
            Assert.Equal(RK512SerialCommunicationProxy.ErrorDevice, Wait<int>(r => Assert.True(proxy.ReadDataBlock((d, e) => data = d,
                e => r(e), Timeout, 5, 0, 10, 0, DeviceChannel.ChannelA, 0, 4))));
            // data still held the earlier four bytes, so Null shows that the failing read's first
            // callback did run and handed over null.
            Assert.Null(data);
            Assert.Contains("bus address 5", proxy.LastError);
        }

        /// <summary>
        /// Every member answers with a fixed value or does nothing. Data sets always lock and
        /// unlock, save requests are always accepted, the schema path is empty, and every event
        /// from the DTM is dropped.
        /// </summary>
        private sealed class Frame : IFdtContainer, IDtmEvents
        {
            public string GetXmlSchemaPath() { return ""; }
            public bool LockDataSet(string systemTag) { return true; }
            public bool UnlockDataSet(string systemTag) { return true; }
            public bool SaveRequest(string systemTag) { return true; }
            public void OnApplicationClosed(string invokeId) { }
            public void OnDownloadFinished(string invokeId, bool success) { }
            public void OnErrorMessage(string systemTag, string msg) { }
            public void OnFunctionChanged(string systemTag) { }
            public void OnInvokedFunctionFinished(string invokeId, bool success) { }
            public void OnOnlineStateChanged(string systemTag, bool online) { }
            public void OnParameterChanged(string systemTag, string parameter) { }
            public void OnPreparedToRelease(string systemTag) { }
            public void OnPreparedToReleaseCommunication(string systemTag) { }
            public void OnProgress(string systemTag, string title, short percent, bool show) { }
            public void OnScanResponse(string invokeId, string response) { }
            public void OnUploadFinished(string invokeId, bool success) { }
        }
    }
}
