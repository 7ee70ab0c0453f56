using System;namespace SolsaTra.V1.Module.ModuleType{public enum RelaySubClassification{BackplaneRelay=0,UERelay=1,}}
