namespace SolsaTra.V1.Module.Faceplate{public interface IOnlineFaceplateDrawable{void RefreshOnlineStatus(IOnlineMonitorTick tick);}}
