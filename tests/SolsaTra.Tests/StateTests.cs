/*
 * Tests stand-alone SolsaTra types: online-state transitions, plausibility results, connect-id
 * mapping, DTM addresses as module-list positions, station settings and a project-structure file
 * round trip. No test shares state with another, so they can run in any order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Norvatec.FSTool.ImportExport.ProjectStructure;
using SolsaTra.PrivateInterfaces.Fdt;
using SolsaTra.PrivateInterfaces.Station.Settings;
using SolsaTra.V1.Implementations.Settings;
using SolsaTra.V1.Module.Head;
using SolsaTra.V1.PlausibilityCheck;
using SolsaTra.V1.Station.Fdt;
using SolsaTra.V1.Station.Online;
using Xunit;

namespace SolsaTra.Tests
{
    public class StateTests
    {
        [Fact]
        public void OnlineStateKeepsEditModeOnlyWhileOnline()
        {
            // Edit mode can be entered only from an online state.
            var headEdit = OnlineState.Offline.SetHeadOnline().EnterOnlineEditMode();
            Assert.True(headEdit.IsOnlineEditMode);
            // Edit mode survives the change from head-online to system-online.
            Assert.True(headEdit.SetSystemOnline().IsOnlineEditMode);
            // Going offline drops edit mode, so a later head-online starts without it.
            Assert.False(headEdit.SetOffline().SetHeadOnline().IsOnlineEditMode);
            Assert.Throws<InvalidOperationException>(() => OnlineState.Offline.EnterOnlineEditMode());
            // Leaving edit mode by going offline yields the plain Offline value.
            Assert.Equal(OnlineState.Offline, headEdit.SetOffline());
            Assert.Equal("Head online, edit mode on", headEdit.ToString());
        }

        [Fact]
        public void PlausibilityResultsAreSortedByState()
        {
            var results = new PlausibilityResultCollection();
            // An empty collection counts as containing only valid results.
            Assert.True(results.ContainsOnlyValidResults);
            results.Add(PlausibilityState.Valid, "ok", null);
            results.Add(PlausibilityState.Incompatible, "old", null, 7);
            results.Add(PlausibilityState.Invalid, "bad", "<r/>");
            Assert.False(results.ContainsOnlyValidResults);
            // Only invalid and incompatible results are returned, in insertion order; the valid
            // one is left out.
            Assert.Equal(new[] { "old", "bad" }, results.GetInvalidOrIncompatibleResults().Select(r => r.Description));
            Assert.Equal("1 valid, 1 invalid, 1 incompatible", results.ToString());
        }

        [Fact]
        public void ConnectIdsMapBothWays()
        {
            // Each pair maps an original id to its new id.
            var mapping = new ConnectIdMappingCollection { { 1, 10 }, { 2, 20 } };
            Assert.Equal(20, mapping.GetNewConnectId(2, -1));
            Assert.Equal(1, mapping.GetOriginalConnectId(10, -1));
            // 10 is a new id, not an original one, so the default -1 is returned.
            Assert.Equal(-1, mapping.GetNewConnectId(10, -1));
        }

        [Fact]
        public void DtmAddressesMapToModuleListPositions()
        {
            // The CPU takes position 0 and module n takes position n + 1, so module 2 maps to 3,
            // and 3 maps back to Backplane.2.
            Assert.Equal(0, DtmAddresses.GetCmlPosition(DtmAddresses.CpuAddress));
            Assert.Equal(3, DtmAddresses.GetCmlPosition(DtmAddresses.GetModuleAddress(2)));
            Assert.Equal(new DtmAddress("Backplane", 2), DtmAddresses.GetModuleAddressFromCml(3));
            Assert.Equal(DtmAddresses.CpuAddress, DtmAddresses.GetModuleAddressFromCml(0));
            // An address on any other channel is rejected.
            Assert.Throws<ArgumentException>(() => DtmAddresses.GetCmlPosition(new DtmAddress("Other", 1)));
        }

        [Fact]
        public void StationSettingsReadTheConfigFileAndCreateTheUserDirectories()
        {
            Assert.True(StationSettings.IsLeCfbHideMechanismEnabled);
            Assert.True(StationSettings.IsAcrEnabled);
            Assert.True(StationSettings.IsFlexiLoopEnabled);
            Assert.False(StationSettings.IsForceLoginBeforeUploadAvailable);
            Assert.True(Directory.Exists(GlobalSettings.CustomElementsDirectory));
            Assert.True(Directory.Exists(StationSettings.NorvatecElementModifiableInfoXmlDirectory));
            Assert.Equal(Path.Combine(StationSettings.DataDirectory, "xml", "Elements"), StationSettings.ElementXmlDirectory);
        }

        [Fact]
        public void ProjectStructureIsWrittenAndReadBack()
        {
            // A head with one channel holding one module, written to a temporary file and read
            // back.
            var module = new XDevice { Name = "Module", BusAddress = 7 };
            var channel = new XDeviceChannel { Name = "RK512", Devices = new List<XDevice> { module } };
            var head = new XDevice { Name = "Head", BusAddress = 1, Channels = new List<XDeviceChannel> { channel } };
            var file = new ProjectStructureExportFile { Project = new XProject { Devices = new List<XDevice> { head } } };
            var path = Path.GetTempFileName();
            ProjectStructureExportFile.Serialize(file, path);
            var read = ProjectStructureExportFile.Deserialize(path);
            // The file is deleted before the assertions, so a failing assertion leaves no
            // temporary file behind.
            File.Delete(path);
            var readModule = read.Project.Devices.Single().Channels.Single().Devices.Single();
            Assert.Equal("RK512", read.Project.Devices[0].Channels[0].Name);
            Assert.Equal(7, readModule.BusAddress);
            Assert.Equal("Module", readModule.Name);
        }
    }
}
