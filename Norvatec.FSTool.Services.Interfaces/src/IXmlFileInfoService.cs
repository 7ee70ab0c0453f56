namespace Norvatec.FSTool.Services.Interfaces
{
	using System;
	using System.Collections.Generic;
	using System.Xml;

	/// <summary>
	/// Contains update informations.
	/// </summary>
	public interface IXmlFileInfoService
	{
		/// <summary>
		/// Gets a list of available downloads from a XmlDocument.
		/// </summary>
		/// <param name="document">The XmlDocument.</param>
		/// <returns>A list of available downloads </returns>
		List<AvailableDownload> GetAvailableDownloads(XmlDocument document);

		/// <summary>
		/// Gets a list of available downloads from an xml-string.
		/// </summary>
		/// <param name="xml">The xml string.</param>
		/// <returns>A list of available downloads</returns>
		List<AvailableDownload> GetAvailableDownloads(string xml);

		/// <summary>
		/// Gets the missing downloads.
		/// </summary>
		/// <param name="allDownloads">All downloads.</param>
		/// <param name="latestFileId">The latest file id.</param>
		/// <returns>A list of missing downloads.</returns>
		List<AvailableDownload> GetMissingDownloads(List<AvailableDownload> allDownloads, Guid latestFileId);

		/// <summary>
		/// Gets a list of all available incremental downloads for given list. All entries are valid for version of primary download.
		/// </summary>
		/// <param name="allDownloads">The list of available downloads.</param>
		/// <returns>
		/// A list containing a list of downloads for every primary download in passed list.
		/// </returns>
		List<AvailableDownload> GetAllDownloads(List<AvailableDownload> allDownloads);
	}
}
