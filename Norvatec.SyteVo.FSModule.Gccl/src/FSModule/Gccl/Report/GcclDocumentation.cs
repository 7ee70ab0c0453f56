using Microsoft.Practices.CompositeUI;

using Norvatec.SyteVo.FSModule.Gccl.RI;
using Norvatec.SyteVo.FSModule.Gateway.Common.Module;
using Norvatec.SyteVo.Misc.Utils;
using Norvatec.SyteVo.FSReporting.Infrastructure;
using Norvatec.SyteVo.FSModule.Gateway.Common.Report;
using SolsaTra.V1.Implementations.Station.Cab;
using Norvatec.SyteVo.FSModule.Gccl.ConfigPages;
using SolsaTra.V1.Station.Status;
using Norvatec.SyteVo.FSModule.G485Module.Properties;
using Norvatec.SyteVo.FSModule.Common.Report;
using SolsaTra.V1.Station.Cml;

namespace Norvatec.SyteVo.FSModule.Gccl.Report
{
    /// <summary>
    /// Defines the CC-Link gateway module documentation
    /// </summary>
    internal sealed class GcclDocumentation : GWDocumentation
    {
        #region Service dependencies

        /// <summary>
        /// Current module state (connected/disconnected)
        /// </summary>
        [ServiceDependency]
        public GWModuleState ModuleState { get; set; }
        
        /// <summary>
        /// Gets or sets the resources.
        /// </summary>
        /// <value>The resources.</value>
        [ServiceDependency]
        public ResourceHelper Resources { get; set; }
        
        /// <summary>
        /// Gets or sets the ri.
        /// </summary>
        /// <value>The ri.</value>
        [ServiceDependency]
        public IGcclModuleRIRevision1 RI { get; set; }

        /// <summary>
        /// Gets or sets the station status  information.
        /// </summary>
        /// <value>
        /// The station status.
        /// </value>
        [ServiceDependency]
        public IStationStatus StationStatus { get; set; }

        /// <summary>
        /// Gets or sets the work item of this object.
        /// </summary>
        /// <value>
        /// The WI.
        /// </value>
        [ServiceDependency]
        public WorkItem WI { get; set; }

        /// <summary>
        /// Gets or sets the station CML information.
        /// </summary>
        /// <value>
        /// The station CML.
        /// </value>
        [ServiceDependency]
        public IStationCml StationCml { get; set; }
        #endregion

        #region Delegates & Events

        #endregion

        #region Public and internal methods

        #endregion
        #region Internal methods & Properties

        /// <summary>
        /// Gets the configuration documentation.
        /// </summary>
        /// <returns></returns>
        protected override string GetConfigurationDocumentation()
        {
            Chapter chapter = new Chapter();

            chapter.ChapterTitle = Properties.ResourceHelper.cl0Reporting_GcclConfiguration;

            GcclSpecificConfig config = WorkItemExtensions.CreateNew<GcclSpecificConfig>(WI);

            // Load the configuration
            config.Load();

            CCLinkConfigurationTable ccLinkConfigurationTable = new CCLinkConfigurationTable()
            {
                NumberOfOccupiedStations = config.NumberOfOccupiedStations.ToString(),
            };

            chapter.ContentGenerators.Add(ccLinkConfigurationTable);

            CCLinkDeviceStatusTable ccLinkStatusTable = GetOnlineDeviceStatus(config);

            if (ccLinkStatusTable != null)
            {
                chapter.ContentGenerators.Add(ccLinkStatusTable);
            }

            return chapter.Generate();
        }

        /// <summary>
        /// Retruns CC-Link Device Status information as <see cref="CCLinkDeviceStatusTable"/>.
        /// </summary>
        /// <param name="config">GcclSpecificConfig.</param>
        /// <returns>
        /// CCLinkDeviceStatusTable.
        /// </returns>
        private static CCLinkDeviceStatusTable GetOnlineDeviceStatus(GcclSpecificConfig config)
        {
            if (!config.StatusNumberOfOccupiedStations.HasValue)
            {
                return null;
            }

            if (!config.StatusStationNumber.HasValue)
            {
                return null;
            }

            if (!config.StatusTransmissionSpeed.HasValue)
            {
                return null;
            }

            CCLinkDeviceStatusTable ccLinkStatusTable = new CCLinkDeviceStatusTable()
            {
                StatusNumberOfOccupiedStations = config.StatusNumberOfOccupiedStations.ToString(),
                StatusStationNumber            = config.StatusStationNumber.ToString(),
                StatusTransmissionSpeed        = BaudrateHelper.GetDisplayBaudrate(config.StatusTransmissionSpeed.Value),
            };

            return ccLinkStatusTable;
        }

        /// <summary>
        /// Gets the CCL1 general information.
        /// </summary>
        /// <returns></returns>
        protected override string GetGeneralInformationDocumentation()
        {
            ModuleGeneralInformationTable table = ModuleGeneralInformationFactory.CreateTable(StationCml, Gateway, ModuleReporting.ReportInfo, ModuleConfiguration.CurrentAssemblyFileVersion);

            if (!StationStatus.OnlineState.IsSystemOnline)
            {
                if (this.RI.DefaultHardwareVersion.ToString() == table.HardwareVersion)
                {
                    table.HardwareVersion = "-";
                }

                if (this.RI.DefaultFirmwareVersion == table.SoftwareVersion)
                {
                    table.SoftwareVersion = "-";
                }

                if (this.RI.DefaultSerialNumberValue.ToString() == table.SerialNumber)
                {
                    table.SerialNumber = "-";
                }
            }

            Chapter chapter = new Chapter();

            chapter.ContentGenerators.Add(table);

            chapter.ChapterTitle = Properties.ResourceHelper.cl0Reporting_GcclGeneralInformation;

            return chapter.Generate();
        }

        /// <summary>
        /// Creates the routing documentation chapter.
        /// </summary>
        /// <returns></returns>
        protected override Chapter CreateRoutingChapter()
        {
            Chapter cpuToNetworkChapter  = ModuleRoutingChapterFactory.CreateCpuToNetworkChapter(CpuToNetworkContext, Properties.ResourceHelper.cl0CpuToNetworkConfigPage);
            Chapter networkToCpuChapter  = ModuleRoutingChapterFactory.CreateNetworkToCpuChapter(NetworkToCpuContext, Properties.ResourceHelper.cl0NetworkToCpuConfigPage);

            Chapter chapter = new Chapter();

            chapter.ChapterTitle = Properties.ResourceHelper.cl0Reporting_GcclRouting;

            if (cpuToNetworkChapter != null)
            {
                chapter.ContentGenerators.Add(cpuToNetworkChapter);
            }

            if (networkToCpuChapter != null)
            {
                chapter.ContentGenerators.Add(networkToCpuChapter);
            }

            return chapter;
        }
        #endregion

        #region Event Handlers

        #endregion

        protected override string GetGeneratorHeader()
        {
            return StringHelper.Format(Properties.ResourceHelper.cl1G485OnlineSummaryHeader, Gateway.ModuleAddress);
        }

        /// <summary>
        /// Gets the generator operational status.
        /// </summary>
        /// <returns></returns>
        protected override string GetGeneratorOperationalStatus()
        {
            if (!ModuleState.Connected)
            {
                return Properties.ResourceHelper.cl0G485Offline;
            }

            return Properties.ResourceHelper.cl0G485Online;
        }
    }

    /// <summary>
    /// This class is reporting generator for the CCLink device status.
    /// </summary>
    internal class CCLinkDeviceStatusTable : ReportingGenerator
    {
        #region Constants

        /// <summary>
        /// The default resource file
        /// </summary>
        private const string DefaultResourceFile = "Norvatec.SyteVo.FSModule.Gccl.Report.Templates.CCLinkDeviceStatusTable.xml";

        #endregion

        #region nested types

        #endregion
        #region Properties
        /// <summary>
        /// StatusNumberOfOccupiedStations
        /// </summary>
        protected const string StatusNumberOfOccupiedStationsVariable = "$StatusNumberOfOccupiedStations$";

        /// <summary>
        /// StatusStationNumber
        /// </summary>
        protected const string StatusStationNumberVariable = "$StatusStationNumber$";

        /// <summary>
        /// StatusTransmissionSpeed
        /// </summary>
        protected const string StatusTransmissionSpeedVariable = "$StatusTransmissionSpeed$";

        /// <summary>
        /// StatusNumberOfOccupiedStations
        /// </summary>
        public string StatusNumberOfOccupiedStations
        {
            get
            {
                return _variables.GetValue(StatusNumberOfOccupiedStationsVariable);
            }
            set
            {
                _variables.SetValue(StatusNumberOfOccupiedStationsVariable, value);
            }
        }

        /// <summary>
        /// StatusStationNumber
        /// </summary>
        public string StatusStationNumber
        {
            get
            {
                return _variables.GetValue(StatusStationNumberVariable);
            }
            set
            {
                _variables.SetValue(StatusStationNumberVariable, value);
            }
        }

        /// <summary>
        /// StatusTransmissionSpeed
        /// </summary>
        public string StatusTransmissionSpeed
        {
            get
            {
                return _variables.GetValue(StatusTransmissionSpeedVariable);
            }
            set
            {
                _variables.SetValue(StatusTransmissionSpeedVariable, value);
            }
        }

        #endregion Properties

        #region Private fields
        #endregion Private fields

        #region Private methods & Properties

        /// <summary>
        /// Creates the report template.
        /// </summary>
        /// <returns></returns>
        protected override ReportTemplate CreateTemplate()
        {
            return new ReportTemplate(System.Reflection.Assembly.GetExecutingAssembly(), DefaultResourceFile,
                                      Properties.ResourceHelper.ResourcePackage);
        }

        /// <summary>
        /// Variables used to generate the report
        /// </summary>
        private readonly ReportingGeneratorVariableList _variables = new ReportingGeneratorVariableList();

        /// <summary>
        /// Create the variables for the generator.
        /// </summary>
        /// <returns></returns>
        protected override ReportingGeneratorVariableList CreateVariables()
        {
            return _variables;
        }
        #endregion
    }


    /// <summary>
    /// This class is reporting generator for the CCLink module configuration table.
    /// </summary>
    internal class CCLinkConfigurationTable : ReportingGenerator
    {
        #region Constants

        /// <summary>
        /// The default resource file
        /// </summary>
        private const string DefaultResourceFile = "Norvatec.SyteVo.FSModule.Gccl.Report.Templates.CCLinkConfigurationTable.xml";

        #endregion

        #region nested types

        #endregion
        #region Properties
        /// <summary>
        /// NumberOfOccupiedStations.
        /// </summary>
        protected const string NumberOfOccupiedStationsVariable = "$NumberOfOccupiedStations$";

        /// <summary>
        /// Number of occupied stations.
        /// </summary>
        public string NumberOfOccupiedStations
        {
            get
            {
                return _variables.GetValue(NumberOfOccupiedStationsVariable);
            }
            set
            {
                _variables.SetValue(NumberOfOccupiedStationsVariable, value);
            }
        }
        #endregion Properties

        #region Private fields
        #endregion Private fields

        #region Private methods & Properties

        /// <summary>
        /// Creates the report template.
        /// </summary>
        /// <returns></returns>
        protected override ReportTemplate CreateTemplate()
        {
            return new ReportTemplate(System.Reflection.Assembly.GetExecutingAssembly(), DefaultResourceFile,
                                      Properties.ResourceHelper.ResourcePackage);
        }

        /// <summary>
        /// Variables used to generate the report
        /// </summary>
        private readonly ReportingGeneratorVariableList _variables = new ReportingGeneratorVariableList();

        /// <summary>
        /// Create the variables for the generator.
        /// </summary>
        /// <returns></returns>
        protected override ReportingGeneratorVariableList CreateVariables()
        {
            return _variables;
        }
        #endregion
    }

}
