/*
 * Holds DTM settings with their defaults: no export, online validation state on, no garbage
 * collection on shutdown, and a GUI container named by a ProgID and GUID at 400 by 300. Each
 * property reads and writes its field with no checks. The two public constants hold the same
 * strings as the container ProgID and GUID defaults.
 */
using System.Windows.Forms;
using System.Resources;
using CWBASEINTERFACESLib;
using Jigfdt.Fdt100;
using CWBaseDefinitions;

namespace CyleNor
{
    public class DTMConfiguration
    {
        private EXPORT _ExportMode = EXPORT.NOTHING;
        private bool _bUseOnlineValidationState = true;
        /// <summary>
        /// Not initialized, so it starts as false.
        /// </summary>
        private bool _bTriggerGCOnShutDown;
        private string _ContainerProgId = "CWGUICONTAINER.GUIContainer7";
        public const string GUICONTAINER7_PROGID = "CWGUICONTAINER.GUIContainer7";
        private string _ContainerGuid = "DCC7F374-2488-4936-898F-515F7077C09F";
        public const string GUICONTAINER7_GUID = "DCC7F374-2488-4936-898F-515F7077C09F";
        private int _ContainerWidth = 400;
        private int _ContainerHeight = 300;

        public DTMConfiguration()
        {

        }
        
        public EXPORT ExportMode
        {
            get { return _ExportMode; }
            set { _ExportMode = value; }
        }

        public bool OnlineValidationState
        {
            get { return _bUseOnlineValidationState; }
            set { _bUseOnlineValidationState = value; }
        }

        public bool TriggerGCOnShutDown
        {
            get { return _bTriggerGCOnShutDown; }
            set { _bTriggerGCOnShutDown = value; }
        }

        public string ContainerProgId
        {
            get { return _ContainerProgId; }
            set { _ContainerProgId = value; }
        }

        public string ContainerGuid
        {
            get { return _ContainerGuid; }
            set { _ContainerGuid = value; }
        }
        public int ContainerWidth
        {
            get { return _ContainerWidth; }
            set { _ContainerWidth = value; }
        }

        public int ContainerHeight
        {
            get { return _ContainerHeight; }
            set { _ContainerHeight = value; }
        }
    }
}
