/*
 * Base for communication components that track the DTM's online state and refuse every transaction
 * request. Subclasses move the state machine through FDTStateChangeRequest, which accepts a change
 * only along the allowed transitions and then asks the DTM module to set it. All connect,
 * disconnect and transaction entry points are sealed to return false, and SetCommunication is
 * sealed to do nothing.
 */
using CWBaseDefinitions;

namespace CyleNor
{
    public abstract class CWBaseCommunicationComm : CWBaseComm
    {
        //  ctor
        //  ..............................................................................
        public CWBaseCommunicationComm ( bool bAsyncMode )
        {
        }

        /// <summary>
        /// Sealed and empty, so subclasses cannot receive an IFdtCommunication through this path.
        /// </summary>
        internal sealed override void SetCommunication ( Jigfdt.Fdt100.IFdtCommunication fdtCommunication )
        {
        }

        //  state handling
        //  ..............................................................................
        protected bool FDTStateChangeRequest ( FDT_STATE eNewRequestedState )
        {
            // Allowed moves are: COMMUNICATIONSET to GOINGONLINE; GOINGONLINE to ONLINE_VALIDATING
            // or ONLINE (depending on configuration) or back to COMMUNICATIONSET;
            // ONLINE_VALIDATING to ONLINE or GOINGOFFLINE; ONLINE to GOINGOFFLINE; GOINGOFFLINE to
            // COMMUNICATIONSET or ONLINE. Any other current state rejects every request.
            bool bRet = false;
            switch ( DTMModule.CurrentState )
            {
                case FDT_STATE.COMMUNICATIONSET:
                    bRet = ( eNewRequestedState == FDT_STATE.GOINGONLINE );
                    break;
                case FDT_STATE.GOINGONLINE:
                    // With online validation on, GOINGONLINE cannot go straight to ONLINE:
                    // requesting ONLINE returns false and SetState is never called.
                    if ( DTMModule.Configuration.OnlineValidationState == true )
                        bRet = ( eNewRequestedState == FDT_STATE.ONLINE_VALIDATING ||
                                 eNewRequestedState == FDT_STATE.COMMUNICATIONSET );
                    else
                        bRet = ( eNewRequestedState == FDT_STATE.ONLINE ||
                                 eNewRequestedState == FDT_STATE.COMMUNICATIONSET );
                    break;
                case FDT_STATE.ONLINE_VALIDATING:
                    bRet = ( eNewRequestedState == FDT_STATE.ONLINE ||
                             eNewRequestedState == FDT_STATE.GOINGOFFLINE );
                    break;
                case FDT_STATE.ONLINE:
                    bRet = ( eNewRequestedState == FDT_STATE.GOINGOFFLINE );
                    break;
                case FDT_STATE.GOINGOFFLINE:
                    bRet = ( eNewRequestedState == FDT_STATE.COMMUNICATIONSET ||
                             eNewRequestedState == FDT_STATE.ONLINE );
                    break;
            }

            // Even an allowed transition returns false when the DTM module refuses to set the
            // state.
            if ( bRet == true )
                bRet = DTMModule.SetState ( eNewRequestedState );

            return ( bRet );
        }

        //  transactions are not supported by a communication component
        //  ..............................................................................
        public sealed override bool ConnectRequest ( BaseTransactionInfo TransInfo )
        {
            // Sealed so no subclass can re-enable transactions; callers always get false.
            return ( false );
        }

        public sealed override bool DisconnectRequest ( BaseTransactionInfo TransInfo )
        {
            return ( false );
        }

        public sealed override bool TransactionRequest ( BaseTransactionInfo TransInfo )
        {
            return ( false );
        }

        public sealed override bool TransactionRequest ( BaseTransactionInfo TransInfo, TRANSACTION_PRIORITY nPriority )
        {
            return ( false );
        }

        public sealed override bool TransactionRequest ( BaseTransactionInfo TransInfo, ITransactionCallback TCallback )
        {
            return ( false );
        }

        public sealed override bool TransactionRequest ( BaseTransactionInfo TransInfo, ITransactionCallback TCallback, TRANSACTION_PRIORITY nPriority )
        {
            return ( false );
        }

        public sealed override bool TransactionRequest ( TransactionQueue TInfos, TRANSACTION_TYPE type, string invokeId, string strProgressBar )
        {
            return ( false );
        }

        public sealed override bool TransactionRequest ( TransactionQueue TInfos, ITransactionCallback TCallback, TRANSACTION_PRIORITY nPriority, TRANSACTION_TYPE type, string invokeId, string strProgressBar )
        {
            return ( false );
        }

        public sealed override bool TransactionRequest ( TransactionBlock TBlock )
        {
            return ( false );
        }

        /// <summary>
        /// Unlike the request methods, this one is not sealed, so a subclass may override the
        /// cancel result.
        /// </summary>
        public override bool TransactionBlockCancel ( string invokeId )
        {
            return ( false );
        }
    }
}
