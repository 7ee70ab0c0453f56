using SolsaTra.V1.Station.Cml;namespace SolsaTra.V1.Module.ModuleType{public interface ICmlAwareModuleType{bool CanBeAddedToCml(IStationCml cml);}}
