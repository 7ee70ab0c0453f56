using System.Collections.Generic;
using System.Windows.Forms;
using Norvatec.CommDtm.RK512CommServer.Common;

namespace Norvatec.RK512CommServer.Common
{
    /// <summary>The RK512 comm server as the comm DTM's channels see it.</summary>
    public interface IRK512CommServer
    {
        event OnCloseCommunicationDelegate OnCloseCommunication;

        event OnFunctionCallFinishedDelegate OnFunctionCallFinished;

        string GetConfiguration();

        bool OpenCommunication();

        bool CloseCommunication();

        /// <summary>Scans the bus (address 0: every bus address, else that address only); ends with OnFunctionCallFinished.</summary>
        bool ScanRequest(RK512CommServerChannel channel, string channelName, int address, FunctionCode functionCode, string invokeId);

        /// <summary>Re-entrant lock; any thread may release it.</summary>
        void Lock();

        void Unlock();
    }

    public interface IRK512CommServerUIConnector
    {
        IList<IRK512CommServerDtmFunctionInfo> GetFunctions();

        void SetEnabled(FunctionCode functionCode, bool enabled);

        IRK512CommServerPresentationObject CreatePresentationObject(FunctionCode functionCode);

        void ReleasePresentationObject(IRK512CommServerPresentationObject presentationObject);
    }

    public interface IRK512CommServerDtmFunctionInfo
    {
        bool IsStandardFunction { get; }

        /// <summary>For a standard function the FDT application id ("fdtOfflineParameterize" …), else the menu text.</summary>
        string Label { get; }

        FunctionCode FunctionId { get; }

        bool Enabled { get; }

        bool HasUI { get; }
    }

    public interface IRK512CommServerPresentationObject
    {
        Control Control { get; }

        bool ReadOnly { set; }
    }
}
