using System;namespace SolsaTra.V1.Module.Diagnostics{public enum ErrorLevel{Information=0,Warning=1,Recoverable=2,Critical=3,}}
