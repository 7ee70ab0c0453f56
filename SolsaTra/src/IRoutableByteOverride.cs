using SolsaTra.V1.PI;namespace SolsaTra.V1.Module.Gateway{public interface IRoutableByteOverride{string GetTitle(ByteLocation piBasedLocation,string defaultTitle);}}
