namespace SolsaTra.V1.Module.Faceplate{public interface IOnlineMonitorTick{decimal TickCount{get;}bool Is1HzOn{get;}bool Is2HzOn{get;}}}
