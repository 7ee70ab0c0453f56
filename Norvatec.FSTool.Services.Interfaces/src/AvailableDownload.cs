namespace Norvatec.FSTool.Services.Interfaces
{
	using System;
	using System.Collections.Generic;
	using log4net;
	using System.Runtime.Serialization;
	using Norvatec.FSTool.Services.Interfaces.Enums;

	/// <summary>
	/// Represents an available product download.
	/// </summary>
	public class AvailableDownload
	{
		#region Fields
		/// <summary>
		/// Id of this update.
		/// </summary>
		private Guid fileId = Guid.Empty;

		/// <summary>
		/// Id of the base.
		/// </summary>
		private Guid parentId = Guid.Empty;

		/// <summary>
		/// Path of the file on the server.
		/// </summary>
		private string serverPath = string.Empty;

		/// <summary>
		/// Checksum of this update.
		/// </summary>
		private string crc = string.Empty;

		/// <summary>
		/// Type of the Checksum (CRC32).
		/// </summary>
		private CRCType crcType;

		/// <summary>
		/// Type of the update.
		/// </summary>
		private UpdateType updateType;

		/// <summary>
		/// Published at.
		/// </summary>
		private DateTime publishDateTime = DateTime.Now;

		/// <summary>
		/// Version for which this update is valid (from).
		/// </summary>
		private Version versionFrom;

		/// <summary>
		/// Version for which this update is valid (to).
		/// </summary>
		private Version versionTo;

		/// <summary>
		/// Incremental downloads for this download build
		/// </summary>
		private SortedList<DateTime, AvailableDownload> incrementalDownloads =
			new SortedList<DateTime, AvailableDownload>();

		/// <summary>
		/// Logger for debug purposes.
		/// </summary>
		private ILog logger;
		#endregion

		#region Constructors
		/// <summary>
		/// Create a new instance of the AvailableDownload class.
		/// </summary>
		public AvailableDownload(Guid fileId, Guid parentId, string serverPath, string crc,
			CRCType crcType, UpdateType updateType, Version versionFrom, Version versionTo,
			DateTime publishDateTime)
		{
			this.logger = LogManager.GetLogger(typeof(AvailableDownload));
			this.fileId = fileId;
			this.parentId = parentId;
			this.serverPath = serverPath;
			this.crc = crc;
			this.crcType = crcType;
			this.updateType = updateType;
			this.versionFrom = versionFrom;
			this.versionTo = versionTo;
			this.publishDateTime = publishDateTime;
		}
		#endregion

		#region Properties
		/// <summary>
		/// Gets or sets fileId.
		/// </summary>
		[DataMember]
		public Guid FileId
		{
			get
			{
				return this.fileId;
			}

			set
			{
				this.fileId = value;
			}
		}

		/// <summary>
		/// Gets or sets ParentId.
		/// </summary>
		/// <value>The parent id.</value>
		[DataMember]
		public Guid ParentId
		{
			get
			{
				return this.parentId;
			}

			set
			{
				this.parentId = value;
			}
		}

		/// <summary>
		/// Gets or sets ServerPath.
		/// </summary>
		/// <value>The server path.</value>
		[DataMember]
		public string ServerPath
		{
			get
			{
				return this.serverPath;
			}

			set
			{
				this.serverPath = value;
			}
		}

		/// <summary>
		/// Gets or sets Crc.
		/// </summary>
		[DataMember]
		public string Crc
		{
			get
			{
				return this.crc;
			}

			set
			{
				this.crc = value;
			}
		}

		/// <summary>
		/// Gets or sets CrcType.
		/// </summary>
		/// <value>The CRC type.</value>
		[DataMember]
		public CRCType CrcType
		{
			get
			{
				return this.crcType;
			}

			set
			{
				this.crcType = value;
			}
		}

		/// <summary>
		/// Gets or sets UpdateType.
		/// </summary>
		/// <value>The update type.</value>
		[DataMember]
		public UpdateType UpdateType
		{
			get
			{
				return this.updateType;
			}

			set
			{
				this.updateType = value;
			}
		}

		/// <summary>
		/// Gets or sets VersionFrom.
		/// </summary>
		/// <value>Version of the supportContent from which this updates works.</value>
		[DataMember]
		public Version VersionFrom
		{
			get
			{
				return this.versionFrom;
			}

			set
			{
				this.versionFrom = value;
			}
		}

		/// <summary>
		/// Gets or sets VersionTo.
		/// </summary>
		/// <value>Version of the supportContent to which this updates works.</value>
		[DataMember]
		public Version VersionTo
		{
			get
			{
				return this.versionTo;
			}

			set
			{
				this.versionTo = value;
			}
		}

		/// <summary>
		/// Gets or sets PublishDateTime.
		/// </summary>
		[DataMember]
		public DateTime PublishDateTime
		{
			get
			{
				return this.publishDateTime;
			}

			set
			{
				this.publishDateTime = value;
			}
		}

		/// <summary>
		/// Gets or sets IncrementalDownloads.
		/// </summary>
		/// <value>The incremental downloads.</value>
		public SortedList<DateTime, AvailableDownload> IncrementalDownloads
		{
			get
			{
				return this.incrementalDownloads;
			}

			set
			{
				this.incrementalDownloads = value;
			}
		}
		#endregion

		#region Methods
		/// <summary>
		/// Checks all downloads for a version.
		/// </summary>
		/// <param name="version">The version to check.</param>
		/// <returns>True if valid, else false.</returns>
		public bool CheckVersion(Version version)
		{
			bool retVal = ((this.versionFrom <= version) && (version <= this.versionTo));

			if (retVal)
			{
				foreach (AvailableDownload ad in this.IncrementalDownloads.Values)
				{
					if (!ad.CheckVersion(version))
					{
						retVal = false;
						break;
					}
				}
			}

			if (retVal)
			{
				this.logger.Debug("Version is valid for update");
			}
			else
			{
				this.logger.Debug("Version is not valid for update");
			}

			return retVal;
		}

		/// <summary>
		/// Checks a downloads hierarchy.
		/// </summary>
		/// <returns>True if valid, else false.</returns>
		public bool CheckDownloadHierarchy()
		{
			bool retVal = true;
			foreach (AvailableDownload ad in this.IncrementalDownloads.Values)
			{
				if (ad.ParentId != this.fileId)
				{
					retVal = false;
					break;
				}
			}

			if (retVal)
			{
				this.logger.Debug("Download hierarchy is valid");
			}
			else
			{
				this.logger.Debug("Download hierarchy is not valid");
			}

			return retVal;
		}

		/// <summary>
		/// Gets all incremental downloads missing after the given file.
		/// </summary>
		/// <param name="fileId">The file Id.</param>
		/// <returns>A list of all missing downloads..</returns>
		public List<AvailableDownload> GetMissingDownloads(Guid fileId)
		{
			List<AvailableDownload> retVal = new List<AvailableDownload>();

			if (this.FileId == fileId)
			{
				// Check if any incremental downloads available first.
				if (this.incrementalDownloads.Count > 0)
				{
					retVal.AddRange(this.incrementalDownloads.Values);
				}
			}
			else
			{
				bool addDownload = false;

				foreach (AvailableDownload ad in this.incrementalDownloads.Values)
				{
					if (addDownload)
					{
						retVal.Add(ad);
					}

					if (ad.FileId == fileId)
					{
						addDownload = true;
					}
				}
			}

			return retVal;
		}

		/// <summary>
		/// Returns a string.
		/// </summary>
		/// <returns>A string.</returns>
		public override string ToString()
		{
			return string.Format(
				"CRC: {0}, CRCType: {1}, FileId: {2}, ParentId: {3}, PublishDateTime: {4}, VersionFrom: {5}, VersionTo: {6}, ServerPath: {7}, UpdateType: {8}",
				this.crc, this.crcType, this.fileId, this.parentId, this.publishDateTime, this.versionFrom, this.versionTo, this.serverPath, this.updateType);
		}
		#endregion
	}
}
