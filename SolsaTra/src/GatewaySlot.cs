using System;namespace SolsaTra.V1.Module.Gateway{public enum GatewaySlot{NotAssigned=0,Slot1=1,Slot2=2,}}
