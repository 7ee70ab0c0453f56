namespace SolsaTra.V1.PI{public interface IEditablePIByte:IProcessImageByte{string TagName{get;set;}}}
