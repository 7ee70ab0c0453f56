/*
 * Describes one device in the exported tree. Name and BusAddress are written as XML attributes,
 * and each channel becomes a child element that can hold further devices, so devices and channels
 * can nest to any depth.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Norvatec.FSTool.ImportExport.ProjectStructure
{
    public class XDevice
    {
        private string _name;
        private int _busAddress;
        private List<XDeviceChannel> _channels;

        [XmlAttribute]
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        [XmlAttribute]
        public int BusAddress
        {
            get { return _busAddress; }
            set { _busAddress = value; }
        }

        public List<XDeviceChannel> Channels
        {
            get { return _channels; }
            set { _channels = value; }
        }
    }
}
