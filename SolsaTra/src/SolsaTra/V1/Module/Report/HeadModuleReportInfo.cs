/*
 * Extends ModuleReportInfo with the head module's application name and description, configuration
 * date, SCIDs, login level, lock states and memory plug serial number for a report. Each value is
 * a plain settable property with no checks. The device SCID, the device lock state and the
 * configuration date are nullable and start unset. The tool SCID, the configuration lock state and
 * the user level are non-nullable and start at their type's default.
 */
using System;
using SolsaTra.V1.Module.Head;
using SolsaTra.V1.Module.Online;

namespace SolsaTra.V1.Module.Report
{
    public class HeadModuleReportInfo : ModuleReportInfo
    {
        private string _applicationName;
        private string _applicationDescription;
        private DateTime? _configurationDate;
        private long _toolCalculatedScid;
        /// <summary>
        /// Null is its starting value, so an unset device SCID stays distinct from a real device
        /// value of 0, unlike ToolCalculatedScid.
        /// </summary>
        private long? _deviceCalculatedScid;
        private LoginLevel _userLevel;
        /// <summary>
        /// Unlike ConfigVerifyLockState, this can be null when nothing has been assigned.
        /// </summary>
        private VerifyLockState? _deviceVerifyLockState;
        private VerifyLockState _configVerifyLockState;
        private string _serialNumberMemoryPlug;

        /// <summary>Имя приложения</summary>
        public string ApplicationName { get { return _applicationName; } set { _applicationName = value; } }

        /// <summary>Описание приложения</summary>
        public string ApplicationDescription { get { return _applicationDescription; } set { _applicationDescription = value; } }

        /// <summary>Дата и время конфигурации</summary>
        public DateTime? ConfigurationDate { get { return _configurationDate; } set { _configurationDate = value; } }

        /// <summary>SCID программы</summary>
        public long? DeviceCalculatedScid { get { return _deviceCalculatedScid; } set { _deviceCalculatedScid = value; } }

        /// <summary>SCID утилиты</summary>
        public long ToolCalculatedScid { get { return _toolCalculatedScid; } set { _toolCalculatedScid = value; } }

        /// <summary>Уровень прав пользователя</summary>
        public LoginLevel UserLevel { get { return _userLevel; } set { _userLevel = value; } }

        /// <summary>Состояние кода безопасности на устройстве</summary>
        public VerifyLockState? DeviceVerifyLockState { get { return _deviceVerifyLockState; } set { _deviceVerifyLockState = value; } }

        /// <summary>Состояние кода безопасности в конфигурации</summary>
        public VerifyLockState ConfigVerifyLockState { get { return _configVerifyLockState; } set { _configVerifyLockState = value; } }

        /// <summary>Серийный номер memory plug</summary>
        public string SerialNumberMemoryPlug { get { return _serialNumberMemoryPlug; } set { _serialNumberMemoryPlug = value; } }

        /// <summary>
        /// Leaves Module null. It must be set before calling ToString, which reads Module.Type.
        /// </summary>
        public HeadModuleReportInfo()
        {
        }

        /// <summary>
        /// The IHeadModule is handed to the base constructor as its IModule. All head-specific
        /// properties start unset or at their defaults.
        /// </summary>
        public HeadModuleReportInfo(IHeadModule module)
            : base(module)
        {
        }
    }
}
