using FSResourceManagement;
using SolsaTra.V1.Module.ModuleType;

namespace Norvatec.SyteVo.FSModule.Common.ModuleType
{
    /// <summary>
    /// A module type with device diagnostics: the texts of its error codes are the strings of its resource
    /// package whose ids the error code format gives (e.g. "cf0XErrCode_0x{0:X4}").
    /// </summary>
    public abstract class DiagnosticsModuleType : SolsaTra.V1.Implementations.Module.ModuleType.ModuleType
    {
        private readonly FSResourcePackage _resourcePackage;
        private readonly string _errorCodeFormat;

        protected DiagnosticsModuleType(FSResourcePackage resourcePackage, string errorCodeFormat, ModuleRevision[] revisions)
            : base(revisions)
        {
            _resourcePackage = resourcePackage;
            _errorCodeFormat = errorCodeFormat;
        }
    }
}
