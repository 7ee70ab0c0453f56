using System;
using FDTCDSModuleWrapperInterface;

//define the callback-interface to let the async-status class inform its creator (i.e. the "Presentation Object" or "Business Object") about occured events.

namespace Norvatec.DeviceDtm.CDSDtm
{
    #region IAsyncStatusCallback interface
    internal interface IAsyncStatusCallback
    {
        /// <summary>
        /// "callback" function to inform the creator about occured events (STATUS)
        /// </summary>
        /// <param name="state">current statemachine STATUS</param>
        void OnAsyncEvent(FDTCDSModuleWrapperInterface.IAsyncStatus state);

        void OnProgress(int progress, string text, bool visible);
    }
    #endregion
}
