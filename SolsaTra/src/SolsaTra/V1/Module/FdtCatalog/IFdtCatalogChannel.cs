namespace SolsaTra.V1.Module.FdtCatalog{public interface IFdtCatalogChannel{string BusCategory{get;}bool IsBackplane{get;}string Name{get;}}}
