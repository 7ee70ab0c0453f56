namespace Norvatec.SyteVo.FSModule.Gateway.Common.RI
{
    /// <summary>
    /// The status bits of a gateway's status block. The second names are the ones the diagnostics use for
    /// the same bits.
    /// </summary>
    public enum StatusBitType
    {
        ModuleOperatingStatus,
        InternalStatus,
        ExternalStatus,
        ErrorCodeExists,
        ModuleConfigValidity,
        ModuleInputStatus,
        ModuleOutputStatus,

        StatusModule = ModuleOperatingStatus,
        StatusInternalError = InternalStatus,
        StatusExternalError = ExternalStatus,
        StatusErrorHistoryEntryExists = ErrorCodeExists,
        StatusCfgValid = ModuleConfigValidity,
        ConnectedModuleInputStatus = ModuleInputStatus,
        ConnectedModuleOutputStatus = ModuleOutputStatus
    }
}
