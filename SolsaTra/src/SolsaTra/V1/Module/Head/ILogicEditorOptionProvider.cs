namespace SolsaTra.V1.Module.Head{public interface ILogicEditorOptionProvider{bool IsForceModeSupported(out string errorMessage);}}
