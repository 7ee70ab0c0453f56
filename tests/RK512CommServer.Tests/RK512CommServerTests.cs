/*
 * Drive the RK512 comm server against its simulated port "SIM", where the scan finds scanners at
 * bus addresses 7 and 8. Requests return at once and their answers arrive through server events.
 * The helpers therefore set a TaskCompletionSource from a handler and wait on it. Connect yields
 * the communication reference that Transaction needs. Each test gets its own server, configured at
 * 9600 baud in the constructor and disposed afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml.Linq;
using Norvatec.CommDtm.RK512CommServer;
using Norvatec.CommDtm.RK512CommServer.Common;
using Norvatec.RK512CommServer.Common;
using Xunit;

public class RK512CommServerTests : IDisposable
{
    /// <summary>
    /// The response namespace in the "{namespace}name" form that XName parsing accepts.
    /// </summary>
    private const string Rk = "{x-schema:RK512CommunicationSchema.xml}";
    private readonly RK512CommServer _server = new RK512CommServer(null);

    public RK512CommServerTests()
    {
        Assert.True(_server.SetConfiguration("<RK512Configuration portName=\"SIM\" lastBaudRate=\"9600\" auxBaudRate=\"9600\"/>"));
    }

    public void Dispose() => _server.Dispose();

    /// <summary>
    /// Fails the test after ten seconds instead of hanging when no event arrives.
    /// </summary>
    private static T Wait<T>(TaskCompletionSource<T> result)
    {
        Assert.True(result.Task.Wait(10000), "no answer from the server");
        return result.Task.Result;
    }

    private (bool success, List<(string channel, string type, string xml)> children, List<string> errors) Scan()
    {
        var children = new List<(string, string, string)>();
        var errors = new List<string>();
        var finished = new TaskCompletionSource<bool>();
        // Each child the scan creates is recorded in order, and the returned string serves as the
        // new child's id. These handlers stay attached for the rest of the test.
        _server.CreateChild += (parent, channel, type, xml) => { children.Add((channel, type, xml)); return "child"; };
        _server.OnError += errors.Add;
        // The result is true only for the scan's own function code and invoke id, and only on
        // success.
        _server.OnFunctionCallFinished += (code, invokeId, success) => finished.SetResult(code == FunctionCode.ScanTopology && invokeId == "scan" && success);
        Assert.True(_server.ScanRequest(RK512CommServerChannel.RK512, "RK512", 0, FunctionCode.ScanTopology, "scan"));
        return (Wait(finished), children, errors);
    }

    private string Connect()
    {
        var response = new TaskCompletionSource<string>();
        OnResponseDelegate handler = (invokeId, xml) => response.SetResult(xml);
        _server.OnConnectResponse += handler;
        Assert.True(_server.ConnectRequest(RK512CommServerChannel.RK512, null, "c", "<FDT xmlns=\"x-schema:RK512CommunicationSchema.xml\"><ConnectRequest busAddress=\"7\" timeout=\"500\"/></FDT>"));
        var reference = (string)XElement.Parse(Wait(response)).Element(Rk + "ConnectResponse").Attribute("communicationReference");
        // The handler is removed so that a later Connect does not call SetResult again on the
        // completed source, which would throw.
        _server.OnConnectResponse -= handler;
        return reference;
    }

    private XElement Transaction(string reference, string operations)
    {
        var response = new TaskCompletionSource<string>();
        OnResponseDelegate handler = (invokeId, xml) => response.SetResult(xml);
        _server.OnTransactionResponse += handler;
        Assert.True(_server.TransactionRequest(RK512CommServerChannel.RK512, "t", $"<FDT xmlns=\"x-schema:RK512CommunicationSchema.xml\"><TransactionRequest communicationReference=\"{reference}\">{operations}</TransactionRequest></FDT>"));
        var result = XElement.Parse(Wait(response)).Element(Rk + "TransactionResponse");
        _server.OnTransactionResponse -= handler;
        // Each response must echo the reference it was sent with.
        Assert.Equal(reference, (string)result.Attribute("communicationReference"));
        return result;
    }

    [Fact]
    public void ScanOfTheSimulatedBusCreatesTheScannersInTheir32BitConfiguration()
    {
        var (success, children, errors) = Scan();

        Assert.True(success);
        Assert.Empty(errors);
        Assert.Equal(new[] { "S3000", "S300" }, children.Select(c => c.type));
        Assert.All(children, c => Assert.Equal("RK512", c.channel));
        var devices = children.Select(c => XElement.Parse(c.xml).Element("{x-schema:DTMRK512DeviceSchema.xml}RK512Device")).ToList();
        Assert.Equal(new[] { "8EFD7E65-9A34-4EF0-B852-6FEA266CE83D", "E5295D98-CC3B-4DFD-A73D-FEC976A0B499" }, devices.Select(d => (string)d.Attribute("classId")));
        Assert.Equal(new[] { "7", "8" }, devices.Select(d => (string)d.Attribute("busAddress")));
        Assert.All(devices, d => Assert.Equal("2", (string)d.Attribute("subDeviceType")));
        // Maps each block's id to its hex data; a duplicate block id would make ToDictionary
        // throw.
        var blocks = devices[0].Elements().ToDictionary(b => (string)b.Attribute("blockId"), b => (string)b.Attribute("blockData"));
        Assert.Equal(new[] { "3", "9", "10", "11", "13", "20", "22", "53", "61", "116" }, blocks.Keys);
        Assert.Equal("4003000002000000", blocks["9"]);
    }

    [Fact]
    public void HostS300WithGuestS3000IsRefusedWithItsMessage()
    {
        var reference = Connect();
        // Address 8 gets the block 9 value that the scan reports for address 7, and address 7 gets
        // a different one, so the next scan meets the combination it refuses.
        Transaction(reference, "<WriteBlock busAddress=\"7\" blockId=\"9\" blockData=\"8003000002000000\"/><WriteBlock busAddress=\"8\" blockId=\"9\" blockData=\"4003000002000000\"/>");

        var (success, children, errors) = Scan();

        // A refused scan creates no children and reports its message through OnError.
        Assert.False(success);
        Assert.Empty(children);
        Assert.Contains("Invalid scanner system: the host and the guest scanner cannot be combined.", errors);
    }

    [Fact]
    public void WrittenBlockReadsBackAndAReadWithoutDeviceFails()
    {
        var reference = Connect();

        var written = Transaction(reference, "<WriteBlock blockId=\"20\" offset=\"1\" blockData=\"ABCD\"/><ReadBlock blockId=\"20\"/>");
        var missing = Transaction(reference, "<ReadBlock busAddress=\"5\" blockId=\"3\"/>");

        Assert.Null(written.Attribute("error"));
        // The read returns the whole block, with the written bytes in place and zeros around them.
        Assert.Equal("0000ABCD0000", (string)written.Element(Rk + "ReadBlock").Attribute("blockData"));
        // A missing device is reported as an error attribute on the response, not by a false
        // return.
        Assert.Equal("No answer from bus address 5.", (string)missing.Attribute("error"));
    }

    [Fact]
    public void DisconnectAndAbortEndTheCommunicationReference()
    {
        // Two references are taken, so the disconnect and the abort each end a different one.
        string disconnected = Connect(), aborted = Connect();
        var response = new TaskCompletionSource<string>();
        _server.OnDisconnectResponse += (invokeId, xml) => response.SetResult(xml);

        Assert.True(_server.DisconnectRequest(RK512CommServerChannel.RK512, "d", $"<FDT><DisconnectRequest communicationReference=\"{disconnected}\"/></FDT>"));
        Assert.Contains(disconnected, Wait(response));
        // No response is awaited, so the checks below rely on Abort taking effect before it
        // returns.
        _server.Abort($"<FDT><Abort communicationReference=\"{aborted}\"/></FDT>");

        // TransactionRequest refuses an ended reference the same way as one it never issued.
        foreach (var reference in new[] { disconnected, aborted, "{unknown}" })
            Assert.False(_server.TransactionRequest(RK512CommServerChannel.RK512, "t", $"<FDT><TransactionRequest communicationReference=\"{reference}\"><ReadBlock blockId=\"3\"/></TransactionRequest></FDT>"));
    }

    [Fact]
    public void OpeningFallsBackToTheAuxiliaryBaudRateAndAnUnknownPortFails()
    {
        var changed = 0;
        var errors = new List<string>();
        _server.ConfigurationChanged += () => changed++;
        _server.OnError += errors.Add;

        _server.SetConfiguration("<RK512Configuration portName=\"SIM\" lastBaudRate=\"19200\" auxBaudRate=\"9600\"/>");
        Assert.True(_server.OpenCommunication());
        // Opening at 19200 does not succeed on the simulated port, so it falls back to the
        // auxiliary 9600 and writes that back as lastBaudRate.
        Assert.Equal("<RK512Configuration portName=\"SIM\" lastBaudRate=\"9600\" auxBaudRate=\"9600\" />", _server.GetConfiguration());
        Assert.Equal(1, changed);

        _server.CloseCommunication();
        _server.SetConfiguration("<RK512Configuration portName=\"COM7\" lastBaudRate=\"9600\" auxBaudRate=\"9600\"/>");
        // The failure is reported once through OnError as well as by the false return.
        Assert.False(_server.OpenCommunication());
        Assert.Single(errors);
    }

    [Fact]
    public void LockNestsAndAnotherThreadReleasesIt()
    {
        // Locks are counted: two Lock calls need two Unlock calls before IsLocked turns false.
        _server.Lock();
        _server.Lock();
        // StartFunctionCall is refused while the server is locked.
        Assert.False(_server.StartFunctionCall(FunctionCode.SCAN, "s"));

        // Unlock is accepted from a thread other than the one that locked.
        var other = new Thread(() => _server.Unlock());
        other.Start();
        other.Join();
        Assert.True(_server.IsLocked);

        other = new Thread(() => { _server.Unlock(); _server.Unlock(); });
        other.Start();
        other.Join();
        Assert.False(_server.IsLocked);
        _server.Lock();
        Assert.True(_server.IsLocked);
    }

    [Fact]
    public void PortSettingsPanelChangesTheConfiguration()
    {
        var changed = 0;
        _server.ConfigurationChanged += () => changed++;
        var panel = _server.CreatePresentationObject(FunctionCode.PortSettings);

        // The last ComboBox of the panel's first child control sets auxBaudRate, as the
        // configuration below shows.
        panel.Control.Controls[0].Controls.OfType<ComboBox>().Last().SelectedItem = 19200;

        Assert.Equal("<RK512Configuration portName=\"SIM\" lastBaudRate=\"9600\" auxBaudRate=\"19200\" />", _server.GetConfiguration());
        Assert.Equal(1, changed);
        _server.ReleasePresentationObject(panel);
        // SCAN has no presentation object, so null is returned.
        Assert.Null(_server.CreatePresentationObject(FunctionCode.SCAN));
    }
}
