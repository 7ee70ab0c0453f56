using System;namespace SolsaTra.V1.Module.Head{public enum CommunicationPortType{Unknown=0,Serial=1,Ethernet=2,}}
