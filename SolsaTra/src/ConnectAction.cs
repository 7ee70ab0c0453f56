using System;namespace SolsaTra.V1.Module.ConnectableModule{[Serializable]public enum ConnectAction{Unspecified=0,Connect=1,Disconnect=2,Move=3,}}
