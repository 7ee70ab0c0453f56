using System;namespace SolsaTra.V1.Module.ConnectableModule{public enum OnlineMonitorLedState{Off=0,On=1,Blinking=2,}}
