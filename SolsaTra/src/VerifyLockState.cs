using System;namespace SolsaTra.V1.Module.Head{public enum VerifyLockState{Nothing=0,Verified=1,Locked=2,}}
