using System;namespace SolsaTra.V1.Module.Online{public enum Scid{ToolCalculated=0,DeviceCalculated=1,}}
