using System;namespace SolsaTra.V1.PI{public interface IEditablePIBit:IProcessImageBit{string FixedName{get;}string UserTagName{get;set;}bool IsUserTagNameEditable{get;}}}
