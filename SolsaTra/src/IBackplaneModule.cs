using SolsaTra.V1.Element;using SolsaTra.V1.Module.Head;namespace SolsaTra.V1.Module.Module{public interface IBackplaneModule:IModule,IObjectWithBomInfo{IHeadModule Head{get;set;}}}
