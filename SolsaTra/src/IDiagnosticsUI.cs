using SolsaTra.V1.Report;namespace SolsaTra.V1.Module.Diagnostics{public interface IDiagnosticsUI{IDocumentation Documentation{get;}void SetOnline(bool online);}}
