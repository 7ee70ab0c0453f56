using System;namespace SolsaTra.V1.Module.FdtCatalog{[Flags()]public enum CommunicationType{Required=1,Supported=2,Both=3,}}
