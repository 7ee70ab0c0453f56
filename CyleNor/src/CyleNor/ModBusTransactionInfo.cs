using System;
using CWBaseDefinitions;

namespace CyleNor
{
    /// <summary>
    /// An instance of this class contains all protocol specific information concerning an
    /// IP transaction like io type, reference, queue, etc.
    /// </summary>
    public class ModBusTransactionInfo : BaseTransactionInfo
    {
        // Modbus
        private MODBUS_COMMAND _ModbusCommandType;
        /// <summary>
        /// The slave address is a single byte, so values run 0 to 255; what each value addresses is
        /// left to the channel.
        /// </summary>
        private byte _ModbusAddress;
        private ushort _ModbusErrorCode;
        private uint _ModbusExceptionCode;
        private ushort _StartingAddress;
        private ushort _Quantity;
        private byte[] _DataRequest;
        private byte[] _DataResponse;
        private byte _MEIType;
        private ushort _SubFunction;

        /// <summary>
        /// Create a modbus transaction
        /// </summary>
        /// <param name="contextInfo">Context information contains all common information
        /// for a modbus transaction</param>
        public ModBusTransactionInfo(CWChannel channel, MODBUS_COMMAND modCommandType, 
            byte ModbusAddress, ushort RegisterStart, ushort RegisterQuantity, byte[] RegisterData, 
            BaseContextInfo contextInfo)
        {
            Channel = channel;
            ContextInfo = contextInfo;
            FieldbusFrameRequest = "";

            // Request constructor: the response, error and exception codes start at zero or null
            // and are filled in later through their setters.
            _ModbusCommandType = modCommandType;
            _ModbusAddress = ModbusAddress;
            _StartingAddress = RegisterStart;
            _Quantity = RegisterQuantity;
            // The array is stored by reference, so changes the caller makes after construction
            // show up in the request.
            _DataRequest = RegisterData;
            _DataResponse = null;
            _ModbusErrorCode = 0;
            _ModbusExceptionCode = 0;
            _MEIType = 0;
            _SubFunction = 0;
        }

        /// <summary>
        /// Create a modbus transaction for MEI commands
        /// </summary>
        /// <param name="contextInfo">Context information contains all common information
        /// for a modbus transaction</param>
        public ModBusTransactionInfo(CWChannel channel, byte ModbusAddress, byte meiType, byte[] meiData,
            BaseContextInfo contextInfo)
        {
            Channel = channel;
            ContextInfo = contextInfo;
            FieldbusFrameRequest = "";

            // MEI constructor: the command type is fixed, and start address and quantity stay 0
            // because the MEI type and data carry the request.
            _ModbusCommandType = MODBUS_COMMAND.ENCAPSULATED_INTERFACE_TRANSPORT;
            _ModbusAddress = ModbusAddress;
            _StartingAddress = 0;
            _Quantity = 0;
            _DataRequest = meiData;
            _DataResponse = null;
            _ModbusErrorCode = 0;
            _ModbusExceptionCode = 0;
            _MEIType = meiType;
            _SubFunction = 0;
        }

        /// <summary>
        /// Create a modbus transaction for diagnostic commands
        /// </summary>
        /// <param name="contextInfo">Context information contains all common information
        /// for a modbus transaction</param>
        public ModBusTransactionInfo(CWChannel channel, byte ModbusAddress, ushort uSubFunction, byte[] Data,
            BaseContextInfo contextInfo)
        {
            Channel = channel;
            ContextInfo = contextInfo;
            FieldbusFrameRequest = "";

            // Diagnostic constructor: the command type is fixed, and the sub-function takes the
            // place of start address and quantity.
            _ModbusCommandType = MODBUS_COMMAND.DIAGNOSTIC;
            _ModbusAddress = ModbusAddress;
            _StartingAddress = 0;
            _Quantity = 0;
            _DataRequest = Data;
            _DataResponse = null;
            _ModbusErrorCode = 0;
            _ModbusExceptionCode = 0;
            _MEIType = 0;
            _SubFunction = uSubFunction;
        }
        
        /// <summary>
        /// Get ModbusCommandType
        /// </summary>
        public MODBUS_COMMAND ModbusCommandType
        {
            get { return _ModbusCommandType; }
        }
        
        /// <summary>
        /// Get ModbusAddress
        /// </summary>
        public byte ModbusAddress
        {
            get { return _ModbusAddress; }
        }
        
        /// <summary>
        /// Get/Set ModbusErrorCode
        /// </summary>
        public ushort ModbusErrorCode
        {
            get { return _ModbusErrorCode; }
            set { _ModbusErrorCode = value; }
        }
        
        /// <summary>
        /// Get/Set ModbusExceptionCode
        /// </summary>
        public uint ModbusExceptionCode
        {
            get { return _ModbusExceptionCode; }
            set { _ModbusExceptionCode = value; }
        }
        
        /// <summary>
        /// Get ModbusStartingAddress
        /// </summary>
        public ushort StartingAddress
        {
            get { return _StartingAddress; }
        }
        
        /// <summary>
        /// Get Quantity
        /// </summary>
        public ushort Quantity
        {
            get { return _Quantity; }
        }

        /// <summary>
        /// Get Data Request
        /// </summary>
        public byte[] DataRequest
        {
            get { return _DataRequest; }
        }

        /// <summary>
        /// Get/Set Data Response
        /// </summary>
        public byte[] DataResponse
        {
            // Stays null until a response is stored, so a null value means no response data has
            // been set yet.
            get { return _DataResponse; }
            set { _DataResponse = value;}
        }

        /// <summary>
        /// Get/Set MEI Type
        /// </summary>
        public byte MEIType
        {
            get { return _MEIType; }
            set { _MEIType = value; }
        }
        
        /// <summary>
        /// Get/Set SubFunction
        /// </summary>
        public ushort SubFunction
        {
            get { return _SubFunction; }
            set { _SubFunction = value; }
        }
    }
}
