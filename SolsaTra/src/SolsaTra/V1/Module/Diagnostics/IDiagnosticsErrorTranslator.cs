namespace SolsaTra.V1.Module.Diagnostics{public interface IDiagnosticsErrorTranslator{void TranslateError(ErrorEntry error);}}
