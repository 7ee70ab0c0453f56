/*
 * Round-trip tests for element files: an element object is saved with an entity factory's Instance
 * into the test's base directory and loaded back, and each test checks that its values and types
 * survive. Load returns the object typed by what the file holds, so the tests check the type with
 * IsType. The element enum values are also converted both ways between the file's enums and the
 * channel parameter enums. The modifiable-info factory is shown to accept a hand-written file in
 * its schema's namespace and to throw XmlSchemaValidationException for files the schema refuses.
 */
using System.Drawing;
using System;
using System.IO;
using System.Xml.Schema;
using Norvatec.SyteVo.FSStation.XmlObjects;
using SolsaTra.V1.ChannelParameter;
using Xunit;

namespace XmlObjects.Tests
{
    public class ElementFileTests
    {
        /// <summary>
        /// One localized value for a single culture.
        /// </summary>
        private static XLocalizableText Text(string culture, string value)
        {
            return new XLocalizableText { Text = new[] { new XLocalizableTextValue { Culture = culture, Value = value } } };
        }

        [Fact]
        public void ElementWithSubElementsAndParameters_IsWrittenAndReadBack()
        {
            // The 3×2 bitmap checks that the image survives saving and loading with its size.
            XElement element = new XElement
            {
                TypeId = 7,
                UIInfo = new XUIInfo { Title = Text("en", "Door switch"), Cat1 = new XCategory { Image = new XImage(new Bitmap(3, 2)) } },
                SubElement = new[]
                {
                    new XSubElement { TypeId = 1, Mode = XMode.InputModeDualChannelEquivChain, DiscrepancyTime = 50, DiscrepancyTimeSpecified = true },
                    new XSubElement { TypeId = 2, Mode = XMode.OutputModeSingleChannel, SwitchableTestOutput = XSwitchableTestOutputValue.OutputTested, SwitchableTestOutputSpecified = true, ConfigPageVisible = false },
                },
            };
            // Written into the test's base directory and overwritten on every run.
            string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "element.xml");
            ElementEntityFactory.Instance.Save(element, file);
            XElement read = Assert.IsType<XElement>(ElementEntityFactory.Instance.Load(file));

            Assert.Equal(7, read.TypeId);
            Assert.Equal("Door switch", read.UIInfo.Title.Text[0].Value);
            Assert.Equal(new Size(3, 2), read.UIInfo.Cat1.LoadImage().Size);
            // The file's dual-channel equivalent chain mode converts to the NC variant of Mode,
            // and that variant converts back to the same file value.
            Assert.Equal(Mode.InputModeDualChannelEquivChainNC, ElementEnumExtensions.Convert(read.SubElement[0].Mode));
            Assert.Equal(50, read.SubElement[0].DiscrepancyTime);
            // The first sub-element never set SwitchableTestOutput, so it comes back not
            // specified, and converting the value read for it gives DontCare.
            Assert.False(read.SubElement[0].SwitchableTestOutputSpecified);
            Assert.Equal(SwitchableTestOutputValue.DontCare, ElementEnumExtensions.Convert(read.SubElement[0].SwitchableTestOutput));
            Assert.Equal(XMode.InputModeDualChannelEquivChain, ElementEnumExtensions.Convert(Mode.InputModeDualChannelEquivChainNC));
            Assert.Equal(SwitchableTestOutputValue.OutputTested, ElementEnumExtensions.Convert(read.SubElement[1].SwitchableTestOutput));
            // False is kept through the round trip.
            Assert.False(read.SubElement[1].ConfigPageVisible);
        }

        [Fact]
        public void SdlElementFile_IsReadAsSdlElement()
        {
            string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "sdlElement.xml");
            ElementEntityFactory.Instance.Save(new XSdlElement { TypeId = 3, FdtName = "SDL device" }, file);

            // Saved and loaded through the same factory as XElement, yet it comes back as an
            // XSdlElement.
            Assert.Equal("SDL device", Assert.IsType<XSdlElement>(ElementEntityFactory.Instance.Load(file)).FdtName);
        }

        [Fact]
        public void ModifiableInfo_InTheSchemaNamespace_IsRead_AndBrokenFilesAreRefused()
        {
            string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "modifiableInfo.xml");
            NorvatecElementModifiableInfoEntityFactory.Instance.Save(new NorvatecElementModifiableInfoT { TypeId = 5, InternalItemNumber = "1044" }, file);
            Assert.Equal("1044", NorvatecElementModifiableInfoEntityFactory.Instance.Load(file).InternalItemNumber);

            // A file written by hand in the schema's namespace is read as well as one the factory
            // saved.
            File.WriteAllText(file, "<NorvatecElementModifiableInfo xmlns=\"http://www.norvatec.de/sytevo/1.0/norvatecElementModifiableInfo\" TypeId=\"9\" />");
            Assert.Equal(9, NorvatecElementModifiableInfoEntityFactory.Instance.Load(file).TypeId);

            // TypeId is required.
            File.WriteAllText(file, "<NorvatecElementModifiableInfo xmlns=\"http://www.norvatec.de/sytevo/1.0/norvatecElementModifiableInfo\" InternalItemNumber=\"1\" />");
            // A file missing the required TypeId is refused when loaded.
            Assert.Throws<XmlSchemaValidationException>(() => NorvatecElementModifiableInfoEntityFactory.Instance.Load(file));
            // A root that no schema declares.
            File.WriteAllText(file, "<NorvatecElementModifiableInfo xmlns=\"http://www.schemas.example/sytevo/1.0/elementModifiableInfo\" TypeId=\"9\" />");
            // A root in a namespace that no schema declares is refused the same way.
            Assert.Throws<XmlSchemaValidationException>(() => NorvatecElementModifiableInfoEntityFactory.Instance.Load(file));
        }
    }
}
