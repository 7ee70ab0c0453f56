/*
 * Serves as the abstract base for an RK512 communication channel in an FDT frame. Each
 * communication request (connect, disconnect, transaction, abort) and each sub-topology request is
 * forwarded to the owning ModDtmMain, together with either this channel's type or the channel
 * itself. The owner is found by casting the base class's DTM module, so that module must be a
 * ModDtmMain or every forwarding call fails with a null reference. Adding a child is a two-step
 * handshake: ValidateAddChild records the child's system tag, and OnAddChild accepts only that
 * same tag. Subclasses decide which function codes the channel supports and how they run.
 */
using System.Runtime.InteropServices;
using CyleNor;
using Jigfdt.Fdt100;
using Norvatec.CommDtm.RK512CommServer.Common;
using System.Windows.Forms;
using Norvatec.RK512CommServer.Common;

namespace Norvatec.CommDtm.RK512CommDtm
{
    [ComVisible(false)]
    public abstract class RK512CommDtmChannel : CWChannel
    {
        /// <summary>
        /// Identifies this channel to the owner module and is passed along with the connect,
        /// disconnect and transaction requests.
        /// </summary>
        readonly RK512CommServerChannel _channelType;

        /// <summary>
        /// Holds the system tag from the last ValidateAddChild call; it is cleared by each
        /// OnAddChild that gets past the base check.
        /// </summary>
        string _validateAddChildCalledSystemTag;

        protected RK512CommDtmChannel(string channelName, RK512CommServerChannel channelType, CWBaseDTM dtmModule, CWBaseComm communicationModule, CWBaseBusinessObject boModule, params string[] channelcommcategories)
            : base(channelName, dtmModule, communicationModule, boModule, false, channelcommcategories)
        {
            _channelType = channelType;
        }

        protected ModDtmMain OwnerDtmModule
        {
            get
            {
                // Yields null instead of throwing when the DTM module is of another type.
                return DTMModule as ModDtmMain;
            }
        }

        public RK512CommServerChannel ChannelType
        {
            get { return _channelType; }
        }

        protected override bool HandleIFdtCommunication_ConnectRequest(IFdtCommunicationEvents callBack, string invokeId, string protocolId, string fieldbusFrame)
        {
            bool result = false;
            Tracer.TraceIn();
            result = OwnerDtmModule.HandleConnectRequest(ChannelType, callBack, invokeId, protocolId, fieldbusFrame);
            Tracer.TraceOut();
            return result;
        }

        protected override bool HandleIFdtCommunication_DisconnectRequest(string invokeId, string fieldbusFrame)
        {
            bool result = false;
            Tracer.TraceIn();
            result = OwnerDtmModule.HandleDisconnectRequest(ChannelType, invokeId, fieldbusFrame);
            Tracer.TraceOut();
            return result;
        }

        protected override bool HandleIFdtCommunication_TransactionRequest(string invokeId, string fieldbusFrame)
        {
            bool result = false;
            Tracer.TraceIn();
            result = OwnerDtmModule.HandleTransactionRequest(ChannelType, invokeId, fieldbusFrame);
            Tracer.TraceOut();
            return result;
        }

        protected override void HandleIFdtCommunication_Abort(string fieldbusFrame)
        {
            Tracer.TraceIn();
            OwnerDtmModule.HandleAbort(this, fieldbusFrame);
            Tracer.TraceOut();
        }


        protected override bool HandleIFdtChannelSubTopology_OnAddChild(string childsystemTag)
        {
            if (!base.HandleIFdtChannelSubTopology_OnAddChild(childsystemTag))
                return false;
            
            // For example, ValidateAddChild("A") followed by OnAddChild("A") passes.
            // OnAddChild("B"), or OnAddChild("A") with no prior validation, fails because the
            // stored tag differs or is null.
            var isAddChildCalledForInvalidChild = _validateAddChildCalledSystemTag != childsystemTag;
            // The tag is cleared before the check, so each validation permits only one OnAddChild
            // attempt.
            _validateAddChildCalledSystemTag = null;

            if (isAddChildCalledForInvalidChild)
            {
                // Shows a modal message on the calling thread, and the child is rejected without
                // the owner being asked.
                MessageBox.Show("ValidateAddChild() was not called before OnAddChild(). DTM is not initialized properly.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return false;
            }

            return OwnerDtmModule.OnAddChild(this, childsystemTag);
        }

        protected override bool HandleIFdtChannelSubTopology_OnRemoveChild(string childsystemTag)
        {
            bool result = false;
            Tracer.TraceIn();
            result = OwnerDtmModule.OnRemoveChild(this, childsystemTag);
            Tracer.TraceOut();
            return result;
        }

        protected override bool HandleIFdtChannelSubTopology_ValidateAddChild(string childsystemTag)
        {
            // The tag is stored even if the owner then rejects the child. The owner is asked with
            // the channel only, not the tag.
            _validateAddChildCalledSystemTag = childsystemTag;
            return OwnerDtmModule.ValidateAddChild(this);
        }

        protected override bool HandleIFdtChannelSubTopology_ValidateRemoveChild(string childsystemTag)
        {
            bool result = false;
            Tracer.TraceIn();
            // Removal is always allowed here; the owner module is consulted only later, in
            // OnRemoveChild.
            result = true;
            Tracer.TraceOut();
            return result;
        }

        /// <summary>
        /// Each concrete channel implements this pair to report and run the function codes it
        /// supports.
        /// </summary>
        public abstract bool CanExecuteFunction(FunctionCode function);
        public abstract bool ExecuteFunction(FunctionCode function, string invokeId);
    }
}
