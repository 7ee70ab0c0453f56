using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Resources;
using System.Xml;

namespace CyleNor
{
	/// <summary>
	/// Business object for Device Description devices
	/// </summary>
	[ComVisible(false)]
	public abstract class CWDDBusinessObject : CWBaseBusinessObject
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public CWDDBusinessObject() {}
        
		/// <summary>
		/// Export the object data.
		/// This method must be overriden to support your DataProvider. 
		/// In the base class, already nothing is done!
		/// </summary>
		/// <param name="xmlDocument">The whole xml document</param>
		/// <param name="rootNode">The xml root node</param>
		/// <param name="exportMode">The export mode</param>
		/// <returns>true if successful</returns>
		public override bool ExportVariables(XmlDocument xmlDocument, XmlNode rootNode, 
            CWBaseDefinitions.EXPORT exportMode)
		{
            // Export and import return true without touching the document, so a derived class that
            // does not override them still reports success.
            return true;
        }

        /// <summary>
        /// Import the object data.
        /// This method must be overriden to support your DataProvider. 
        /// In the base class, already nothing is done!
        /// </summary>
        /// <param name="xmlSeeker">Move through the Xml Document</param>
        /// <param name="exportMode">The export mode</param>
        /// <returns>true if successful</returns>
        public override bool ImportVariables(CWBaseDefinitions.XmlSeeker xmlSeeker,
            CWBaseDefinitions.EXPORT exportMode)
        {
			// Hook for new kind of devices
            return true;
        }
        
		/// <summary>
		/// Create a documenation string
		/// </summary>
		/// <param name="strModule">Modulename</param>
		/// <param name="dataSet">The requested dataset</param>
		/// <returns>String with documenation</returns>
		public override string CreateDocumentation(string strModule,CWBaseDefinitions.DATASET dataSet)
		{
			// Hook for new kind of devices
			return "";
		}
		/// <summary>
		/// Load persistent data into the object.
		/// This method must be overriden to support your DataProvider. 
		/// In the base class, already nothing is done!
		/// Called in the main thread context.
		/// </summary>
		/// <param name="dict">Hashtable with key-valuepair as string</param>
		public override void LoadPersistentData(Hashtable dict)
		{
			// Hook for new kind of devices
		}

		/// <summary>
		/// Save persistent data into the object
		/// This method must be overriden to support your DataProvider. 
		/// In the base class, already nothing is done!
		/// Called in the main thread context.
		/// </summary>
		/// <param name="resWriter">The xmlwriter to store the data in a stream</param>
		public override void SavePersistentData(ResXResourceWriter resWriter)
		{
			// Hook for new kind of devices
		}
        /// <summary>
        /// Lock the device instance
        /// </summary>
        public override void LockDataset()
        {
            // no need for an implementation for this linear protocol
        }
        /// <summary>
        /// Unlock the device instance
        /// </summary>
        public override void UnlockDataset()
        {
            // no need for an implementation for this linear protocol
        }

        /// <summary>
        /// An empty override, so a user level change has no effect on this object.
        /// </summary>
        internal override void SetUserLevel(CWBaseDefinitions.USERLEVEL enLevel)
        {
            // no need for an implementation yet
        }
    }
}
