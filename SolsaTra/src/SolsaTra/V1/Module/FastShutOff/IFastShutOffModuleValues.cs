namespace SolsaTra.V1.Module.FastShutOff{public interface IFastShutOffModuleValues{int SbusAddress{get;}bool UsesBypass{get;}FastShutOffValueList FsoValueList{get;}}}
