/*
 * Immutable snapshot of a head module's configuration: the configuration text together with the
 * firmware version number and tool version it belongs to. All three values are fixed by the
 * constructor and have getters only, and ToString shows just the tool version.
 */
using SolsaTra.V1.Module.Versions;

namespace SolsaTra.V1.Module.Head
{
    public class HeadModuleConfigurationData
    {
        private readonly string _configuration;
        private readonly int _firmwareVersion;
        private readonly ToolVersion _toolVersion;

        public string Configuration
        {
            get { return _configuration; }
        }

        public int FirmwareVersion
        {
            get { return _firmwareVersion; }
        }

        public ToolVersion ToolVersion
        {
            get { return _toolVersion; }
        }

        public HeadModuleConfigurationData(int firmwareVersion, ToolVersion toolVersion,
                                           string configuration)
        {
            _configuration = configuration;
            _firmwareVersion = firmwareVersion;
            _toolVersion = toolVersion;
        }

        public override string ToString()
        {
            return ToolVersion.ToString();
        }
    }
}
