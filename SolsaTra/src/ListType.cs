using System;namespace SolsaTra.V1.Module.Online{public enum ListType{Cml=0,Dml=1,Pml=2,}}
