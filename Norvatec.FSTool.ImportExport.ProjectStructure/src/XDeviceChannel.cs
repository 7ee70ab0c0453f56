/*
 * Holds the devices under a named channel of a parent device. Name is an XML attribute, and each
 * device in the list is written as a nested element.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Norvatec.FSTool.ImportExport.ProjectStructure
{
    public class XDeviceChannel
    {
        private string _name;
        private List<XDevice> _devices;

        [XmlAttribute]
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public List<XDevice> Devices
        {
            get { return _devices; }
            set { _devices = value; }
        }
    }
}
