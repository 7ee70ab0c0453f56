using System;namespace SolsaTra.V1.Module.ModuleType{public interface IRelayModuleType:IModuleType{int RelaysCount{get;}RelaySubClassification SubClassification{get;}}}
