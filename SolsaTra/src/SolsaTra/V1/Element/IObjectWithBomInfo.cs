namespace SolsaTra.V1.Element{public interface IObjectWithBomInfo{IBomInfo BomInfo{get;}}}
