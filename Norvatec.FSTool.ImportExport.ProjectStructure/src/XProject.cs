/*
 * Root of the exported tree, holding the top-level devices that ProjectStructureExportFile writes
 * under its Project element.
 */
using System.Collections.Generic;

namespace Norvatec.FSTool.ImportExport.ProjectStructure
{
    public class XProject
    {
        private List<XDevice> _devices;

        public List<XDevice> Devices
        {
            get { return _devices; }
            set { _devices = value; }
        }
    }
}
