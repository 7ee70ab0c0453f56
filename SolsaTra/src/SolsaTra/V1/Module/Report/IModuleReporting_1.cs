namespace SolsaTra.V1.Module.Report{public interface IModuleReporting<TModuleReportInfo>{TModuleReportInfo ReportInfo{get;}}}
