using SolsaTra.V1.Misc;namespace SolsaTra.V1.PI{public interface IPILocation{IImageAccess Image{get;}string Title{get;}string Kind{get;}}}
