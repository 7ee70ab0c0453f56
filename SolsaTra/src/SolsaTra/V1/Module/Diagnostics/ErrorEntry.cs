/*
 * Holds one diagnostic error record. The category, class, code and type parts are created with the
 * entry and exposed without setters, so callers fill in their fields instead of replacing them.
 * Counters, hours, times, block and register numbers and the localizable channel and help texts
 * are plain settable values. ToString shows the error code's "#number: text" form.
 */
using System;

using SolsaTra.V1.Misc;

namespace SolsaTra.V1.Module.Diagnostics
{
	public class ErrorEntry
	{
		/// <summary>
		/// These four are readonly and built by field initializers, so they are never null and stay
		/// tied to this entry for its whole life; callers change them in place.
		/// </summary>
		private readonly ErrorCategory _errorCategory = new ErrorCategory();
		private readonly ErrorClass _errorClass = new ErrorClass();
		private readonly ErrorCode _errorCode = new ErrorCode();
		private readonly ErrorType _errorType = new ErrorType();

		private long _blockNo;
		private Localizable<string> _cpuChannel;
		/// <summary>
		/// The getter returns the stored array itself, not a copy, so element changes by a caller
		/// show up in this entry.
		/// </summary>
		private long[] _errorInfo;
		private Localizable<string> _helpLink;
		private bool _isHistorical;
		private bool _isLogGeneratorMessage;
		private ErrorLevel _level;
		private DateTime _localTime;
		private int _moduleNumber;
		private long _occurenceCounter;
		private long _operatingHour;
		private long _powerCycleCounter;
		private long _powerOnHour;
		private long _registerNo;
		private TimeSpan _timestamp;
		private byte _moduleId;

		/// <summary>
		/// 0 ~ 9, 0 for module types which use BlockNumber as module index (e.g. CPU/CPU Expander 
		/// or DMAP5), 1 ~ 9 for specific module groups (e.g. a module group for one cabinet).
		/// </summary>
		public long BlockNo
		{
			get { return _blockNo; }
			set { _blockNo = value; }
		}

		public Localizable<string> CpuChannel
		{
			get { return _cpuChannel; }
			set { _cpuChannel = value; }
		}

		public ErrorCategory ErrorCategory
		{
			get { return _errorCategory; }
		}

		public ErrorClass ErrorClass
		{
			get { return _errorClass; }
		}

		public ErrorCode ErrorCode
		{
			get { return _errorCode; }
		}

		public long[] ErrorInfo
		{
			get { return _errorInfo; }
			set { _errorInfo = value; }
		}

		public ErrorType ErrorType
		{
			get { return _errorType; }
		}

		public Localizable<string> HelpLink
		{
			get { return _helpLink; }
			set { _helpLink = value; }
		}

		public ErrorLevel Level
		{
			get { return _level; }
			set { _level = value; }
		}

		public DateTime LocalTime
		{
			get { return _localTime; }
			set { _localTime = value; }
		}

		public bool IsHistorical
		{
			get { return _isHistorical; }
			set { _isHistorical = value; }
		}

		public bool IsLogGeneratorMessage
		{
			get { return _isLogGeneratorMessage; }
			set { _isLogGeneratorMessage = value; }
		}

		public int ModuleNumber
		{
			get { return _moduleNumber; }
			set { _moduleNumber = value; }
		}

		public long OccurenceCounter
		{
			get { return _occurenceCounter; }
			set { _occurenceCounter = value; }
		}

		public long OperatingHour
		{
			get { return _operatingHour; }
			set { _operatingHour = value; }
		}

		public long PowerCycleCounter
		{
			get { return _powerCycleCounter; }
			set { _powerCycleCounter = value; }
		}

		public long PowerOnHour
		{
			get { return _powerOnHour; }
			set { _powerOnHour = value; }
		}

		public long RegisterNo
		{
			get { return _registerNo; }
			set { _registerNo = value; }
		}

		public TimeSpan Timestamp
		{
			get { return _timestamp; }
			set { _timestamp = value; }
		}

		/// <summary>
		/// Stored as a byte, so only values 0 to 255 fit.
		/// </summary>
		public byte ModuleId
		{
			get { return _moduleId; }
			set { _moduleId = value; }
		}

		public override string ToString()
		{
			if (this.ErrorCode == null)
			{
				return "ErrorCode not initialized";
			}

			// Delegates to ErrorCode.ToString; for example, Number 42 with the text "Overflow"
			// gives "#42: Overflow".
			return this.ErrorCode.ToString();
		}
	}
}
