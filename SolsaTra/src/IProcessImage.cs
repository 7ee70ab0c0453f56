using System.Collections.Generic;namespace SolsaTra.V1.PI{public interface IProcessImage{IEnumerable<IProcessImageGroup>Groups{get;}IEnumerable<IProcessImageByte>GetBytes(SourceType sourceType);}}
