using System;namespace SolsaTra.V1.Module.ModuleType{public enum ModuleClassification{Head=0,XT=1,Relay=2,Gateway=3,Extension=Gateway,}}
