/*
 * Drives a configured TestDtm through its XML-producing calls and queries the results. It covers
 * GetInformation, a GetParameters/SetParameters round trip through XmlParameters, and GetFunctions
 * with the entries the Functions_ hook adds. It also covers a standalone ChannelFunctionInfo, and
 * GetDocumentation built from the menus of a stub resource manager. Each DTM test starts from
 * TestDtm.Configured with a FakeFrame, so every lifecycle step has passed before the call.
 * Expected values such as the date and the parameter value 5 come from TestDtm and TestBO.
 */
using System.Xml;
using CWBaseDefinitions;
using Xunit;

namespace CyleNor.Tests
{
    public class DtmDocumentTests
    {
        private static XmlSeeker Seek(string xml) { return new XmlSeeker(xml); }

        [Fact]
        public void InformationReportsReadAndWriteAccessOfAReadWriteDtm()
        {
            var dtm = TestDtm.Configured(new FakeFrame());
            var doc = Seek(dtm.GetInformation());
            // readAccess and writeAccess are both "1" because TestDtm reports DTMACCESS.READWRITE.
            // The device type entry carries the name "Dev" that TestDtm adds.
            var version = (XmlElement)doc.SelectSingleNode("//fdt:VersionInformation[@name='TestDtm']");
            Assert.Equal("1", version.GetAttribute("readAccess"));
            Assert.Equal("1", version.GetAttribute("writeAccess"));
            Assert.NotNull(doc.SelectSingleNode("//fdt:DtmDeviceType/fdt:VersionInformation[@name='Dev']"));
        }

        [Fact]
        public void ParametersExportVariablesThatXmlParametersReadAndSetParametersImports()
        {
            var dtm = TestDtm.Configured(new FakeFrame());
            // "5" is the initial value of Speed, object 1 in TestBO. The languageId 1033 is
            // expected for the LANGUAGE_ID.ENGLISH added in CalculateParameters.
            string xml = dtm.GetParameters("");
            var parameters = new XmlParameters(xml);
            Assert.Equal("transient", parameters.SelectSingleNode("//x:FDT/@fdt:storageState").Value);
            Assert.Equal("1033", parameters.SelectSingleNode("//fdt:SupportedLanguages/fdt:LanguageId/@languageId").Value);
            Assert.Equal("5", parameters.GetParameter("Speed"));
            Assert.Null(parameters.GetParameter("Unknown"));

            // SetParameter edits only the XML document and returns false for a name it cannot
            // find. The DTM's offline object 1 becomes 42 only once SetParameters imports the
            // edited document.
            Assert.True(parameters.SetParameter("Speed", "42"));
            Assert.False(parameters.SetParameter("Unknown", "1"));
            Assert.True(dtm.SetParameters("", parameters.XmlDocument.OuterXml));
            Assert.Equal(42, dtm.BOModule.GetObject(DATASET.OFFLINE, 1).Int);
        }

        [Fact]
        public void FunctionsCarryGroupsAndStatusFlagsForTheCommunicationState()
        {
            var dtm = TestDtm.Configured(new FakeFrame());
            // The hook runs inside CalculateFunctions, so these entries are added whenever
            // GetFunctions builds its document.
            dtm.Functions_ = f =>
            {
                f.AddUserFunction("Online only", "on", "", 1, STATUS.ENABLED_ONLINE, FEATURE.HASGUI, "", "", DATASET.ONLINE);
                f.AddUserFunction("Always", "all", "", 2, STATUS.ENABLED | STATUS.CHECKED, FEATURE.HASGUI | FEATURE.PRINTABLE, "", "", DATASET.OFFLINE);
                var group = f.CreateFunctionGroup("Group", "", "grp", STATUS.ENABLED);
                group.AddUserFunction("Hidden", "hid", "", 3, STATUS.ENABLED | STATUS.HIDDEN, FEATURE.NOTHING, "", "", DATASET.OFFLINE);
                f.CreateFunctionGroup(APPLIDS.DIAGNOSIS, "", "diag", STATUS.ENABLED)
                 .AddStandardFunction(APPLIDS.ASSETMANAGEMENT, "a", "", 4, STATUS.ENABLED, "", "", DATASET.ONLINE);
            };
            var doc = Seek(dtm.GetFunctions(""));

            // ENABLED_ONLINE is expected as enabled="0" because the DTM is not online after
            // Configured, while STATUS.ENABLED on function 2 gives "1".
            Assert.Equal("0", doc.SelectSingleNode("//x:Function[@functionId='1']/x:Status/@enabled").Value);
            var always = (XmlElement)doc.SelectSingleNode("//x:Function[@functionId='2']");
            Assert.Equal("1", always.SelectSingleNode("*[local-name()='Status']/@enabled").Value);
            Assert.Equal("1", always.SelectSingleNode("*[local-name()='Status']/@checked").Value);
            Assert.Equal("1", always.GetAttribute("printable"));
            // A function added to a group appears nested under a Functions element labelled with
            // the group name, and STATUS.HIDDEN gives hidden="1".
            Assert.Equal("1", doc.SelectSingleNode("//x:Functions[@label='Group']/x:Function[@functionId='3']/x:Status/@hidden").Value);
            // A group created from an APPLIDS value is expected under StandardFunctions as
            // fdtDiagnosis, and the standard function in it as fdtAssetManagement.
            Assert.NotNull(doc.SelectSingleNode("//x:StandardFunctions/appId:ApplicationId[@applicationId='fdtDiagnosis']"));
            Assert.NotNull(doc.SelectSingleNode("//appId:ApplicationId[@applicationId='fdtAssetManagement']"));
        }

        [Fact]
        public void ChannelFunctionsCarryGroupsAndStatus()
        {
            var info = new ChannelFunctionInfo();
            info.AddUserFunction("Scan", "scan", "", "7", STATUS.ENABLED, FEATURE.PRINTABLE);
            // The group gets STATUS.NOTHING and function 8 only HIDDEN, so function 8 comes out as
            // enabled="0" and hidden="1".
            info.CreateFunctionGroup("Group", "", "grp", "n1", STATUS.NOTHING)
                .AddUserFunction("Off", "off", "", "8", STATUS.HIDDEN, FEATURE.NOTHING);
            info.CreateFunctionGroup(APPLIDS.DIAGNOSIS, "", "std", "n2", STATUS.ENABLED)
                .AddStandardFunction(APPLIDS.ASSETMANAGEMENT, "asset", "", "9", STATUS.ENABLED);
            var doc = Seek(info.GetChannelFuncInfo());

            Assert.Equal("1", doc.SelectSingleNode("//x:Function[@functionId='7']/x:Status/@enabled").Value);
            var off = doc.SelectSingleNode("//x:Functions[@label='Group']/x:Function[@functionId='8']/x:Status");
            Assert.Equal("0", off.Attributes["enabled"].Value);
            Assert.Equal("1", off.Attributes["hidden"].Value);
            Assert.NotNull(doc.SelectSingleNode("//appId:ApplicationId[@applicationId='fdtAssetManagement']"));
        }

        [Fact]
        public void DocumentationListsTheVisibleVariablesOfTheResourceMenus()
        {
            var dtm = TestDtm.Configured(new FakeFrame());
            // The resource manager must be set before GetDocumentation, since the document
            // variables are listed from its root menus.
            dtm.Resource.SetResourceManager(new MenuResource());
            var doc = Seek(dtm.GetDocumentation("<FDT xmlns=\"x-schema:DTMFunctionCallSchema.xml\" xmlns:func=\"x-schema:DTMFunctionsSchema.xml\">" +
                                               "<FDTFunctionCall func:functionId=\"9\"/></FDT>"));
            // The title comes from the CreateDocumentation call in TestDtm. The date matches the
            // DateTime(2020, 1, 2) that TestDtm passes to its information and parameters.
            Assert.Equal("Report", doc.SelectSingleNode("//x:FDT/@title").Value);
            Assert.Equal("2020-01-02", doc.SelectSingleNode("//fdt:VersionInformation/@date").Value);
            // Speed is listed under menu Main because MenuResource returns it as that menu's only
            // VAR element. Its display value "5" is the variable's current value.
            var speed = (XmlElement)doc.SelectSingleNode("//x:DocumentVariables[@fdt:name='Main']/x:DocumentVariable");
            Assert.Equal("Speed", speed.GetAttribute("name", "x-schema:FDTDataTypesSchema.xml"));
            Assert.Equal("5", speed.GetAttribute("display", "x-schema:FDTDataTypesSchema.xml"));
        }

        /// <summary>Resource manager with one root menu "Main" holding the variable "Speed"; labels are the names.</summary>
        private class MenuResource : CyleNor.IPacResource
        {
            public string GetResourceLabel(string scope, string name) { return name; }
            public string GetResourceDescription(string scope, string name) { return ""; }
            public string GetResourceEnumItem(string scope, string name, int index) { return null; }
            public string[] GetRootMenus(string scope) { return new[] { "Main" }; }
            /// <summary>
            /// Each row pairs an element name with its kind, and the single row marks Speed as a
            /// variable.
            /// </summary>
            public string[,] GetMenuElements(string scope, string menu) { return new[,] { { "Speed", "VAR" } }; }
            public int[] GetEnumItems(string name) { return null; }
        }
    }
}
