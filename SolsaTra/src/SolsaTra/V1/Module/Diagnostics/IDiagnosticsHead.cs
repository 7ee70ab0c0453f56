namespace SolsaTra.V1.Module.Diagnostics{public interface IDiagnosticsHead{IDiagnosticsUI DiagnosticsControl{get;}}}
