/*
 * Holds one fieldbus transaction: its type, invoke ID, request and response frames as strings,
 * communication reference, channel, context, communication error and transaction block. Each
 * constructor sets the response and communication reference to empty strings and the error to
 * NONE. The constructors without an invokeId argument generate a new GUID string, so each such
 * transaction gets a distinct ID. Outside code can only read TBlock, which is set from within the
 * assembly through SetTBlock.
 */
using System;
using CWBASEINTERFACESLib;
using CWBaseDefinitions;


namespace CyleNor
{
    public class BaseTransactionInfo
    {

        /// <summary>
        /// No constructor sets this field, so it keeps the enum's zero value until Type is
        /// assigned.
        /// </summary>
        CWBaseDefinitions.TRANSACTION_TYPE m_Type;
        string m_InvokeID;
        string m_FieldbusFrameRequest;
        string m_FieldbusFrameResponse;
        string m_CommRef;
        BaseContextInfo m_ContextInfo;
        CWChannel m_Channel;
        CWBaseDefinitions.COMMUNICATION_ERROR _CommError;
        /// <summary>
        /// Assigned only through the internal SetTBlock setter, so it stays null until then.
        /// </summary>
        TransactionBlock _TBlock; 

        //Constructors
        public BaseTransactionInfo()
        {
            m_FieldbusFrameRequest = "";
            m_FieldbusFrameResponse = "";
            // A fresh GUID string, so the transaction can be matched by InvokeID without the
            // caller supplying one.
            m_InvokeID = System.Guid.NewGuid().ToString();
            m_Channel = null;
            m_ContextInfo = null;
            this.m_CommRef = "";
            this.CommError = COMMUNICATION_ERROR.NONE;
        }
        public BaseTransactionInfo(string FieldbusFrame)
        {
            m_FieldbusFrameRequest = FieldbusFrame;
            m_FieldbusFrameResponse = "";
            m_InvokeID = System.Guid.NewGuid().ToString();
            m_Channel = null;
            m_ContextInfo = null;
            this.m_CommRef = "";
            this.CommError = COMMUNICATION_ERROR.NONE;
        }
        /// <summary>
        /// Uses the given invoke ID unchanged, and no GUID is generated.
        /// </summary>
        public BaseTransactionInfo(string invokeId, string FieldbusFrame)
        {
            m_FieldbusFrameRequest = FieldbusFrame;
            m_FieldbusFrameResponse = "";
            m_InvokeID = invokeId;
            m_Channel = null;
            m_ContextInfo = null;
            this.m_CommRef = "";
            this.CommError = COMMUNICATION_ERROR.NONE;
        }
        public BaseTransactionInfo(CWChannel Channel, string invokeId, string FieldbusFrame)
        {
            m_FieldbusFrameRequest = FieldbusFrame;
            m_FieldbusFrameResponse = "";
            m_InvokeID = invokeId;
            m_Channel = Channel;
            m_ContextInfo = null;
            this.m_CommRef = "";
            this.CommError = COMMUNICATION_ERROR.NONE;
        }
        public BaseTransactionInfo(CWChannel Channel, string invokeId, string FieldbusFrame, BaseContextInfo contextInfo)
        {
            m_FieldbusFrameRequest = FieldbusFrame;
            m_FieldbusFrameResponse = "";
            m_InvokeID = invokeId;
            m_Channel = Channel;
            m_ContextInfo = contextInfo;
            this.m_CommRef = "";
            this.CommError = COMMUNICATION_ERROR.NONE;
        }
        //^Constructors


        // Properties
        public CWBaseDefinitions.TRANSACTION_TYPE Type
        {
            get { return m_Type; }
            set { m_Type = value; }
        }

        public string InvokeID
        {
            get { return m_InvokeID; }
            set { m_InvokeID = value; }
        }   
        public string FieldbusFrameRequest
        {
            get { return m_FieldbusFrameRequest; }
            set { m_FieldbusFrameRequest = value; }
        }

        public string FieldbusFrameResponse
        {
            get { return m_FieldbusFrameResponse; }
            set { m_FieldbusFrameResponse = value; }
        }

        public string CommRef
        {
            get { return m_CommRef; }
            set { m_CommRef = value; }
        }

        public BaseContextInfo ContextInfo
        {
            get { return m_ContextInfo; }
            set { m_ContextInfo = value; }
        }
        public CWChannel Channel
        {
            get {return  m_Channel;  }
            set { m_Channel = value; }
        }

        public CWBaseDefinitions.COMMUNICATION_ERROR CommError
        {
            get {return _CommError;}
            set {_CommError = value;}
        }
        public TransactionBlock TBlock
        {
            get { return _TBlock;  }
        }
        /// <summary>
        /// Write-only and internal: classes in this assembly attach the block, and everyone else
        /// can only read it through TBlock.
        /// </summary>
        internal TransactionBlock SetTBlock
        {
            set { _TBlock = value; }
        }
    }
}
