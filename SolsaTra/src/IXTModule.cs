using System;namespace SolsaTra.V1.Module.Module{public interface IXTModule:IBackplaneModule,IModule{int?Slot{get;set;}}}
