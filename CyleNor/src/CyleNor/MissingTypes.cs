using System;
using System.Threading;
using System.Threading.Tasks;
using CWBaseDefinitions;

namespace CyleNor
{
    /// <summary>Receives the responses of transactions and the state changes of their blocks.</summary>
    public interface ITransactionCallback
    {
        void OnTransactionResponse(BaseTransactionInfo TInfo);
        void OnTransactionBlockStateChange(TransactionBlock TBlock, TBLOCK_STATE blockState);
    }

    /// <summary>Licence checks a DTM asks before going online, printing and saving.</summary>
    public interface ILicense
    {
        bool OnlineAllowed { get; }
        bool PrintAllowed { get; }
        bool SaveAllowed { get; }
    }

    /// <summary>Resource manager for labels, descriptions, enum texts and menus.</summary>
    public interface IPacResource
    {
        string GetResourceLabel(string strScope, string strObjectName);
        string GetResourceDescription(string strScope, string strObjectName);
        string GetResourceEnumItem(string strScope, string strObjectName, int iIndex);
        string[] GetRootMenus(string strScope);
        string[,] GetMenuElements(string strScope, string strMenuName);
        int[] GetEnumItems(string strObjectName);
    }

    /// <summary>A component that a DTM's ComponentManager holds.</summary>
    public interface IComponent
    {
        void InitializeComponent(CWBaseDTM DTMModule, CWBaseComm CommModule, CWBaseBusinessObject BOModule, CWTracer Tracer);
        void ReleaseComponent();
    }

    /// <summary>A component that offers functions and their user interfaces.</summary>
    public interface ICompModuleProvider
    {
        bool IsHandlingFunction(int iFunctionId);
        bool IsHandlingControl(object ctlInner);
        string GetInnerProgID(int iFunctionId);
        string GetOuterProgID(int iFunctionId);
        string GetOuterGuid(int iFunctionId);
        void StartActiveXModule(string strProgId, int iFunctionId, string invokeId, object ctlInner);
        void CloseActiveXModule(int iFunctionId, string invokeId);
        void GetFunctions(ref FunctionInfo FuncInfo);
    }

    public interface IComponentManager
    {
        void AddComponent(string strComponentName, IComponent pComponent);
        void RemoveComponent(string strComponentName);
        IComponent GetComponent(string strComponentName);
    }

    /// <summary>A value that can be read and written as raw bytes.</summary>
    public interface ICWBinaryObject
    {
        bool IsNumeric { get; }
        byte[] ReadBinaryData();
        void WriteBinaryData(byte[] ByteArray);
        void WriteBinaryData(byte[] ByteArray, bool bSetAvailable);
    }

    /// <summary>Reads and writes binary objects in the device's byte order.</summary>
    public interface ICWBinaryDataAccessMgr
    {
        byte[] ReadBinaryData(ICWBinaryObject pDataObject);
        void WriteBinaryData(ICWBinaryObject pDataObject, byte[] ByteArray);
        void WriteBinaryData(ICWBinaryObject pDataObject, byte[] ByteArray, bool bSetAvailable);
        bool IsLittleEndian { get; set; }
    }

    public delegate void AsyncVoid();
    public delegate bool AsyncBool();
    public delegate void DelegateStateChanged(FDT_STATE oldState, FDT_STATE newState);
    public delegate void DelegateOnlineStateChanged(bool bOnline);
    public delegate void DelegateCommunicationStateChanged(bool bCommunicationSet);
    public delegate void DelegateLanguageChanged(int iLanguageId);
    public delegate void DelegateActiveXChange(bool bStarted, int iFunctionId, string invokeId, int iCount);
    public delegate bool DelegateTransactionRequest(string invokeId, string fieldbusFrame);
    public delegate bool DelegateAsyncConnectRequest(string invokeId, string fieldbusFrame);

    /// <summary>Runs the invoked delegates one after the other, in call order, off the caller's thread.</summary>
    public class Asynchronizer : IDisposable
    {
        private readonly object _sync = new object();
        private Task _last = Task.FromResult(0);

        public IAsyncResult BeginInvoke(Delegate method, object[] args)
        {
            lock (_sync)
            {
                return _last = _last.ContinueWith(t => method.DynamicInvoke(args), TaskScheduler.Default);
            }
        }

        public void Dispose()
        {
        }
    }

    public static class ThreadUtil
    {
        /// <summary>Runs the delegate on a pool thread; an exception it throws is only traced.</summary>
        public static void FireAndForget(Delegate method, params object[] args)
        {
            ThreadPool.QueueUserWorkItem(state =>
            {
                try { method.DynamicInvoke(args); }
                catch (Exception e) { System.Diagnostics.Trace.WriteLine(e); }
            });
        }
    }
}
