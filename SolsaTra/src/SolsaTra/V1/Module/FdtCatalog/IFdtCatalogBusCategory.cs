namespace SolsaTra.V1.Module.FdtCatalog{public interface IFdtCatalogBusCategory{CommunicationType CommunicationType{get;}string Guid{get;}string Name{get;}}}
