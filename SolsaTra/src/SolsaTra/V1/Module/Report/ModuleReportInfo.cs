/*
 * Holds the module a report is generated for, plus its hardware version, serial number and
 * software version as free-form strings. All of them can be set after construction.
 */
using SolsaTra.V1.Module.Module;

namespace SolsaTra.V1.Module.Report
{
    public class ModuleReportInfo
    {
        private IModule _module;
        private string _hardwareVersion;
        private string _serialNumber;
        private string _softwareVersion;

        ///<summary>Модуль для которого генерируется отчет</summary>
        public IModule Module { get { return _module; } set { _module = value; } }

        ///<summary>Аппаратная версия модуля</summary>
        public string HardwareVersion { get { return _hardwareVersion; } set { _hardwareVersion = value; } }

        ///<summary>Серийный номер модуля</summary>
        public string SerialNumber { get { return _serialNumber; } set { _serialNumber = value; } }

        ///<summary>Версия ПО модуля</summary>
        public string SoftwareVersion { get { return _softwareVersion; } set { _softwareVersion = value; } }

        public ModuleReportInfo()
        {
        }

        /// <summary>
        /// Only Module is set here. The version and serial strings stay null until they are
        /// assigned.
        /// </summary>
        public ModuleReportInfo(IModule module)
        {
            Module = module;
        }

        /// <summary>
        /// Reads Module.Type, so Module must be set first. The parameterless constructor leaves it
        /// null.
        /// </summary>
        public override string ToString()
        {
            return string.Format("ModuleReportInfo for module of type '{0}'", Module.Type);
        }
    }
}
