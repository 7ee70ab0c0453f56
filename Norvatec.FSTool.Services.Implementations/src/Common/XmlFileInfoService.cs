/*
 * Turns an XML download manifest into a two-level list of AvailableDownload objects and works out
 * which of them a client still needs. The loaders parse either a ready XmlDocument or an XML
 * string and select the top-level file elements. Each element's child elements are attached to it
 * as incremental downloads, keyed by publish time. GetMissingDownloads finds the client's latest
 * file id among the main or incremental entries and returns everything after it. GetAllDownloads
 * flattens the whole hierarchy. Parse errors are logged and give an empty result rather than an
 * exception.
 */
namespace Norvatec.FSTool.Services.Implementations.Common
{
    using System;
    using System.Collections.Generic;
    using System.Xml;

    using log4net;

    using Norvatec.FSTool.Services.Interfaces;
    using Norvatec.FSTool.Services.Interfaces.Enums;

    public class XmlFileInfoService : IXmlFileInfoService
    {
        #region Constructors and Destructors

        public XmlFileInfoService()
        {
            logger = LogManager.GetLogger(typeof(XmlFileInfoService));
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Any exception from parsing is logged, including a missing attribute or a bad Guid,
        /// version or date. The returned list stays empty because AddRange is never reached, so
        /// callers cannot tell a failed parse from a manifest with no downloads.
        /// </summary>
        public List<AvailableDownload> GetAvailableDownloads(XmlDocument document)
        {
            var availableDownloads = new List<AvailableDownload>();
            try
            {
                availableDownloads.AddRange(GenerateDownloadHierarchy(document));
                logger.DebugFormat("Download information were retrieved from xml file");
            }
            catch (Exception ex)
            {
                logger.Error("Failed to retrieve downloadinformation from XML", ex);
            }

            return availableDownloads;
        }

        public List<AvailableDownload> GetAvailableDownloads(string xml)
        {
            var availableDownloads = new List<AvailableDownload>();
            try
            {
                var file = new XmlDocument();
                // Clearing the resolver stops LoadXml from fetching external DTDs or entities that
                // the string refers to.
                file.XmlResolver = null;

                file.LoadXml(xml);

                availableDownloads.AddRange(GenerateDownloadHierarchy(file));
            }
            catch (Exception ex)
            {
                logger.Error("Failed to retrieve downloadinformation from XML", ex);
            }

            return availableDownloads;
        }

        /// <summary>
        /// Assumes allDownloads is ordered oldest to newest, since everything after the match
        /// counts as missing. For [A{a1,a2}, B{b1}, C] and latestFileId = A, the result is a1, a2,
        /// B, b1, C. For latestFileId = b1, the match is B through its incrementals, so the result
        /// is B.GetMissingDownloads(b1) followed by C. An id found nowhere logs an error and
        /// returns an empty list.
        /// </summary>
        public List<AvailableDownload> GetMissingDownloads(List<AvailableDownload> allDownloads, Guid latestFileId)
        {
            var missingDownloads = new List<AvailableDownload>();
            int currentIndex =
                allDownloads.FindLastIndex(d => Equals(d.FileId, latestFileId));

            if (currentIndex >= 0)
            {
                missingDownloads.AddRange(allDownloads[currentIndex].IncrementalDownloads.Values);
            }
            else
            {
                // This second pass runs only when the id is not a main download. It finds the last
                // main download whose incremental set contains the id.
                currentIndex = allDownloads.FindLastIndex(d =>
                    new List<AvailableDownload>(d.IncrementalDownloads.Values).
                        Find(incDwnl => Equals(incDwnl.FileId, latestFileId)) != null);
                if (currentIndex >= 0)
                {
                    missingDownloads.AddRange(allDownloads[currentIndex].GetMissingDownloads(latestFileId));
                }
            }

            if (currentIndex < 0)
            {
                logger.ErrorFormat(
                    "Latest download file Id:{0} not found in the downloads list", latestFileId);
                return missingDownloads;
            }

            logger.DebugFormat("Latest main download {0}", allDownloads[currentIndex]);
            // Each later main download is followed by all of its incrementals, which keeps the
            // flattened list in install order.
            for (int index = currentIndex + 1; index < allDownloads.Count; index++)
            {
                AvailableDownload download = allDownloads[index];
                logger.DebugFormat("Add to list of missing downloads {0}", download);
                missingDownloads.Add(download);
                missingDownloads.AddRange(download.IncrementalDownloads.Values);
            }

            return missingDownloads;
        }

        /// <summary>
        /// Every main download is followed by its incrementals, in the order
        /// IncrementalDownloads.Values yields them.
        /// </summary>
        public List<AvailableDownload> GetAllDownloads(List<AvailableDownload> allDownloads)
        {
            var missingDownloads = new List<AvailableDownload>();

            foreach (AvailableDownload download in allDownloads)
            {
                missingDownloads.Add(download);
                missingDownloads.AddRange(download.IncrementalDownloads.Values);
            }

            return missingDownloads;
        }

        #endregion

        #region Methods

        /// <summary>
        /// mainLevelDownloads[index] matches mainNodes[index] because GenerateAvailableDownloads
        /// adds exactly one entry per node, in node order, or throws. That alignment is what lets
        /// child entries be attached by index. Only one level of nesting is read.
        /// </summary>
        private List<AvailableDownload> GenerateDownloadHierarchy(XmlDocument document)
        {
            XmlNodeList mainNodes = document.SelectNodes(xPath);
            List<AvailableDownload> mainLevelDownloads = GenerateAvailableDownloads(mainNodes);

            for (int index = 0; index < mainNodes.Count; index++)
            {
                XmlNode mainNode = mainNodes[index];
                if (!mainNode.HasChildNodes)
                {
                    continue;
                }

                List<AvailableDownload> subDownloads = GenerateAvailableDownloads(mainNode.ChildNodes);
                if (subDownloads.Count <= 0)
                {
                    continue;
                }

                foreach (AvailableDownload subDownload in subDownloads)
                {
                    // Children are keyed by their PublishDateTime, not by their position in the
                    // XML.
                    mainLevelDownloads[index].IncrementalDownloads.Add(subDownload.PublishDateTime, subDownload);
                }
            }

            return mainLevelDownloads;
        }

        private List<AvailableDownload> GenerateAvailableDownloads(XmlNodeList nodes)
        {
            var availableDownloads = new List<AvailableDownload>();
            foreach (XmlNode node in nodes)
            {
                // All nine attributes must be present, because an absent one gives null and the
                // .Value access then throws. parentId may be empty, which maps to Guid.Empty. Enum
                // names match case-insensitively, and the publish date is parsed with the current
                // culture's rules.
                XmlAttribute fileIdAtt = node.Attributes["fileId"];
                XmlAttribute parentIdAtt = node.Attributes["parentId"];
                XmlAttribute serverPathAtt = node.Attributes["serverPath"];
                XmlAttribute crcAtt = node.Attributes["crc"];
                XmlAttribute crcTypeAtt = node.Attributes["crctype"];
                XmlAttribute updateTypeAtt = node.Attributes["updateType"];
                XmlAttribute versionFromAtt = node.Attributes["versionFrom"];
                XmlAttribute versionToAtt = node.Attributes["versionTo"];
                XmlAttribute publishDateTimeAtt = node.Attributes["publishDateTime"];

                var fileId = new Guid(fileIdAtt.Value);
                var parentId = string.IsNullOrEmpty(parentIdAtt.Value) ? Guid.Empty : new Guid(parentIdAtt.Value);
                string serverPath = serverPathAtt.Value;
                string crc = crcAtt.Value;
                var crcType = (CRCType)Enum.Parse(typeof(CRCType), crcTypeAtt.Value, true);
                var updateType = (UpdateType)Enum.Parse(typeof(UpdateType), updateTypeAtt.Value, true);
                var versionFrom = new Version(versionFromAtt.Value);
                var versionTo = new Version(versionToAtt.Value);
                DateTime publishDateTime = DateTime.Parse(publishDateTimeAtt.Value);

                var availableDownload = new AvailableDownload(
                    fileId, parentId, serverPath, crc, crcType, updateType, versionFrom, versionTo, publishDateTime);
                availableDownloads.Add(availableDownload);
            }

            return availableDownloads;
        }

        #endregion

        #region Fields

        private readonly ILog logger;

        /// <summary>
        /// This absolute path means only file elements directly under a root files element become
        /// main-level downloads.
        /// </summary>
        private readonly string xPath = "/files/file";

        #endregion
    }
}
