/*
 * Holds the state of one connect request: the caller's communication-events callback, its invoke
 * id and the connect request document. Each instance also gets its own communication reference.
 */
using System;

namespace CyleNor
{
    /// <summary>
    /// Container object for storing invokeId and commRef internally.
    /// </summary>
    public class BaseConnectInfo : BaseContextInfo
    {
        #region Variables

        private Jigfdt.Fdt100.IFdtCommunicationEvents _Callback;
        private string _ConnectRequestDoc; 

        #endregion
        #region Constructor

        /// <summary>
        /// Stores the arguments as given, with no null checks.
        /// </summary>
        public BaseConnectInfo (Jigfdt.Fdt100.IFdtCommunicationEvents callBack, string invokeId, string strConnectRequestDoc)
        {
            OriginInvokeId = invokeId;
            Callback = callBack;
            ConnectRequestDoc = strConnectRequestDoc;

            // A new GUID string for every instance, so two requests with the same invoke id still
            // get different communication references.
            CommRef = Guid.NewGuid().ToString();
        }
        #endregion
        #region Properties

        public Jigfdt.Fdt100.IFdtCommunicationEvents Callback
        {
            get
            {
                return _Callback;
            }
            set
            {
                _Callback = value;  
            }
        }

        public string ConnectRequestDoc
        {
            get
            {
                return _ConnectRequestDoc;
            }
            set
            {
                _ConnectRequestDoc = value;
            }
        }

        #endregion
    }


}
