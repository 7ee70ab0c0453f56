using Jigfdt.Fdt100;
using CWBaseDefinitions;

namespace CyleNor
{
	/// <summary>
	/// Base class for all transaction infos.
	/// Transaction infos are use in the communication layers to transmit
	/// requests and receive their responses. <c>CWProfibus.TransactionInfo</c>
	/// for Profibus and <c>CWHart.TransctionInfo</c> for HART are derived from
	/// this class and extends it with some communication specific information
	/// </summary>
	public abstract class BaseTransactionInfo
	{
		/// <summary>
		/// Subclasses add protocol-specific fields. Every instance starts with Status
		/// TRANSACTION_INVALID and with empty slave, protocol and error strings.
		/// </summary>
		private IFdtConfiguration _FdtDevice;
		private XmlSeeker _FdtDataBlock;
		private string _commRef;
		private string _commProtocol;
		private string _slaveRef;
		private TRANSACTION_STATUS _status;
		private string _lastError;
		private string _progressBar;
	
		/// <summary>
		///     Standard constructor.
		/// </summary>
		/// <param name="CommRef">
		///		This parameter is required to specify the communication module that receive
		///     and execute this transaction
		/// </param>
		public BaseTransactionInfo(string CommRef, string strProgressBar)
		{
			// This overload leaves FdtDataBlock null, so Data returns an empty string until a
			// block is attached.
			_commRef = CommRef;
			_status = TRANSACTION_STATUS.TRANSACTION_INVALID;
			_slaveRef = "";
			_commProtocol = "";
			_lastError = "";
			_progressBar = strProgressBar;
		}

		/// <summary>
		///     Standard constructor.
		/// </summary>
		/// <param name="CommRef">
		///		This parameter is required to specify the communication module that receive
		///     and execute this transaction
		/// </param>
		public BaseTransactionInfo(string CommRef, XmlSeeker Data)
		{
			// This overload leaves ProgressBar null.
			_commRef = CommRef;
			_status = TRANSACTION_STATUS.TRANSACTION_INVALID;
			_slaveRef = "";
			_commProtocol = "";
			_lastError = "";
			_FdtDataBlock = Data;
		}

		/// <summary>
		///     Gets the Fdt Datablock attached to the BaseTransaction
		/// </summary>
		public XmlSeeker FdtDataBlock
		{
			get { return _FdtDataBlock; }
			set { _FdtDataBlock = value; }
		}

		/// <summary>
		/// Gets the FDT device that is the target of the transaction
		/// </summary>
		public IFdtConfiguration FdtDevice
		{
			get { return _FdtDevice; }
			set { _FdtDevice = value; }
		}

		/// <summary>
		///     Gets the Fdt Data block
		/// </summary>
		public string Data
		{
			get 
			{
				// A missing block yields "" rather than null, so callers can log or compare the
				// result without a null check.
				if(_FdtDataBlock != null)
					return _FdtDataBlock.XmlDocument.InnerXml;
				else
					return "";
			}
		}

		/// <summary>
		///     Gets or sets the communication reference (or control handle on window receiver)
		///		for the device the transaction apply to.
		/// </summary>
		public string CommRef
		{
			set { _commRef = value; }
			get { return _commRef; }
		}

		/// <summary>
		///     Gets or sets the communication protocol
		///     the slave devices uses for communication.
		/// </summary>
		public string CommProtocol
		{
			set { _commProtocol = value; }
			get { return _commProtocol; }
		}

		/// <summary>
		///     Gets or sets the slave reference
		///     the slave devices uses for communication.
		/// </summary>
		public string SlaveRef
		{
			set { _slaveRef = value; }
			get { return _slaveRef; }
		}

		/// <summary>
		///     Gets or sets the current status
		///     the slave device.
		/// </summary>
		public TRANSACTION_STATUS Status
		{
			set { _status = value; }
			get { return _status; }
		}

		/// <summary>
		///     Gets or sets the last error
		///     received if any.
		/// </summary>
		public string LastError
		{
			set { _lastError = value; }
			get { return _lastError; }
		}

		/// <summary>
		///     Gets or sets the progress bar ID which transaction is executed.
		/// </summary>
		public string ProgressBar
		{
			set { _progressBar = value; }
			get { return _progressBar; }
		}


		/// <summary>
		/// Builds a trace line from the protocol, the slave and the runtime type. Example: protocol
		/// "HART", slave "3", subclass Ns.T and an empty ToStringInfos give
		/// "CWMT:&lt;Device&gt;HART&lt;/Device&gt;&lt;Slave&gt;3&lt;/Slave&gt;&lt;Ns.T&gt;&lt;/Ns.T&gt;".
		/// </summary>
		public override string ToString()
		{
			string facility;
			string block;
			string body;

			facility = "CWMT:<Device>" + _commProtocol + "</Device>";
			facility += "<Slave>" + _slaveRef + "</Slave>";

			block = "<" + this.GetType().ToString() + ">";

			body = this.ToStringInfos();

			return facility + block + body + "</" + this.GetType().ToString() + ">";
		}

		/// <summary>
		/// Override to place subclass details between the type tags written by ToString; the base
		/// adds nothing.
		/// </summary>
		public virtual string ToStringInfos()
		{
			return "";
		}


		/// <summary>
		/// Called by the communication layer to attach the response information to the TransactionInfo
		/// </summary>
		public abstract void CreateResponse();

	}
}
