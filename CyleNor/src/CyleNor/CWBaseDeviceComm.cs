using CWBaseDefinitions;

namespace CyleNor
{
	/// <summary>
	/// Derived class for device specific communication.<br/>
    /// This class does all the high level communication.<br/>
    /// It derives from <see cref="CWBaseCommFDTCommEvents"/>  and that derives from <see cref="CWBaseComm"/>
	/// </summary>
	public abstract class CWBaseDeviceComm : CWBaseCommFDTCommEvents
    {
        #region Constructor
        /// <summary>
        /// bAsyncMode is passed unchanged to the base communication class, which decides what it
        /// controls.
        /// </summary>
        public CWBaseDeviceComm (bool bAsyncMode) 
            : base (bAsyncMode)
        {
        }
        #endregion
    }
}
