namespace SolsaTra.V1.PI{public interface IPIGroupWithLocations:IProcessImageGroup{IPILocation GetLocation(IProcessImageByte piByte);}}
