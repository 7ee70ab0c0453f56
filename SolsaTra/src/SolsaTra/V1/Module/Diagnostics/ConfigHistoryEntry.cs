using System;

namespace SolsaTra.V1.Module.Diagnostics
{
	/// <summary>
	/// This class reports the history entries of the links to the lock timestamps.
	/// </summary>
	public class ConfigHistoryEntry
	{
		/// <summary>
		/// Gets or sets the relative time stamp.
		/// </summary>
		public TimeSpan TimeStamp;

		/// <summary>
		/// Gets or sets the service level that locked the current configuration.
		/// </summary>
		public string AccessServiceLevel;

		/// <summary>
		/// Gets or sets the hashed value of password which used to lock the current configuration.
		/// </summary>
		public string AccessPassword;

		/// <summary>
		/// Gets or sets the time stamp of the configuration.
		/// </summary>
		public string ConfigDateTime;

		/// <summary>
		/// Gets or sets the serial number of the module which the configuration belongs to.
		/// </summary>
		public string SerialNumber;

		/// <summary>
		/// Gets or sets the CRC code of the configuration.
		/// The safety PLC stores this CRC value in the memory and compare it with
		/// the result of a CRC calculation for the logic. This mechanism prevents the
		/// unintended/execution of offline programs.
		/// </summary>
		public string SafetyConfigCRC;
	}
}
