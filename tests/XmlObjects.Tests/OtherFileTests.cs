/*
 * Round-trip tests for the other file kinds: the import/export configuration, the process image
 * and the import mappings are each saved with their entity factory's Instance into the test's base
 * directory and loaded back. The FDT module catalogue is instead written by hand as raw XML and
 * only loaded, so that test checks reading a file of that shape. Each test then checks a few
 * nested values, including attributes read as numbers.
 */
using System;
using System.IO;
using Norvatec.SyteVo.FSStation.XmlObjects;
using Norvatec.SyteVo.FSTool.XmlObjects.Config;
using Norvatec.SyteVo.FSTool.XmlObjects.Import;
using SolsaTra.V1.XmlObjects;
using Xunit;

namespace XmlObjects.Tests
{
    public class OtherFileTests
    {
        [Fact]
        public void Configuration_WithModulesAndElements_IsWrittenAndReadBack()
        {
            // The nesting goes module, element, sub-element, then parameter and possible FE.
            XConfiguration configuration = new XConfiguration
            {
                Version = "1.6.3",
                Module = new[]
                {
                    new XImExModule
                    {
                        ModuleName = "CPU0", Revision = 2,
                        Element = new[]
                        {
                            new XImExElement
                            {
                                TypeID = 11, Tagname = "E-Stop",
                                SubElement = new[]
                                {
                                    new XImExSubElement
                                    {
                                        Pin = "I1", SwitchableTestOutput = XImExSwitchableTestOutputValue.OutputTested, SwitchableTestOutputSpecified = true,
                                        Parameter = new[] { new XImExParameter { Name = "OnOffDelay1", Value = "10" } },
                                        PossibleNessyFEs = new[] { new XNessyFE { Name = "FE", FunctionId = 4, MajorVersion = 1 } },
                                    },
                                },
                            },
                        },
                    },
                },
                FlexiLinkPIBit = new[] { new XImExFlexiLinkPIBit { Offset = 3, IsSet = true } },
            };
            string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "configuration.xml");
            ImportExportEntityFactory.Instance.Save(configuration, file);
            XConfiguration read = ImportExportEntityFactory.Instance.Load(file);

            XImExElement element = read.Module[0].Element[0];
            Assert.Equal("E-Stop", element.Tagname);
            // LoopAddress was never set on the saved element and comes back as -1.
            Assert.Equal(-1, element.LoopAddress);
            // The value is kept because SwitchableTestOutputSpecified was set to true.
            Assert.Equal(XImExSwitchableTestOutputValue.OutputTested, element.SubElement[0].SwitchableTestOutput);
            Assert.Equal("10", element.SubElement[0].Parameter[0].Value);
            Assert.Equal(4, element.SubElement[0].PossibleNessyFEs[0].FunctionId);
            Assert.True(read.FlexiLinkPIBit[0].IsSet);
        }

        [Fact]
        public void ProcessImage_IsWrittenAndReadBack()
        {
            // One byte with one bit that carries a tag name and a localized text.
            ProcessImageT image = new ProcessImageT
            {
                Byte = new[]
                {
                    new ProcessImageByteT
                    {
                        SourceType = "CpuMarker", Offset = 4,
                        Bit = new[] { new ProcessImageBitT { Bit = 2, TagName = "M4.2", Text = new LocalizableTextT { Text = new[] { new LocalizableTextValueT { Culture = "de", Value = "Merker" } } } } },
                    },
                },
            };
            string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "processImage.xml");
            ProcessImageEntityFactory.Instance.Save(image, file);
            ProcessImageBitT bit = ProcessImageEntityFactory.Instance.Load(file).Byte[0].Bit[0];

            Assert.Equal("M4.2", bit.TagName);
            Assert.Equal("Merker", bit.Text.Text[0].Value);
        }

        [Fact]
        public void FdtCatalogue_InTheShapeThatTheDeviceDtmReads_IsLoaded()
        {
            string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "fdtCatalogue.xml");
            // Written as raw XML, since only reading this shape is tested; BusCategory on the
            // channel names the same Guid as the declared bus category.
            File.WriteAllText(file,
                "<FdtModuleCatalog xmlns=\"http://www.norvatec.de/sytevo/1.0/fdtmodulecatalog\"><Devices>" +
                "<Device Name=\"Module A\" Icon=\"a.ico\" Version=\"1.0\">" +
                "<BusCategories><BusCategory Guid=\"D11D6D03-0000-0000-0000-000000000000\" Name=\"RK512\" CommunicationType=\"Required\" /></BusCategories>" +
                "<SupportedLanguages><SupportedLanguage Lcid=\"1031\" /></SupportedLanguages>" +
                "<FdtChannels><FdtChannel Name=\"Backplane\" BusCategory=\"D11D6D03-0000-0000-0000-000000000000\" /></FdtChannels>" +
                "</Device></Devices></FdtModuleCatalog>");
            FdtModuleCatalogDevice device = FdtModuleCatalogEntityFactory.Instance.Load(file).Devices[0];

            Assert.Equal("Module A", device.Name);
            // CommunicationType is read as a string, while Lcid is read as the number 1031.
            Assert.Equal("Required", device.BusCategories[0].CommunicationType);
            Assert.Equal(1031, device.SupportedLanguages[0].Lcid);
            Assert.Equal("Backplane", device.FdtChannels[0].Name);
        }

        [Fact]
        public void ImportMappings_AreWrittenAndReadBack()
        {
            string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "importMappings.xml");
            // One mapping that sends type key A version 1 to type key B version 2.
            ImportMappingEntityFactory.Instance.Save(new XImportMappings { Mapping = new[] { new XImportMapping { TypeKey = "A", Version = "1", TargetTypeKey = "B", TargetVersion = "2" } } }, file);

            Assert.Equal("B", ImportMappingEntityFactory.Instance.Load(file).Mapping[0].TargetTypeKey);
        }
    }
}
