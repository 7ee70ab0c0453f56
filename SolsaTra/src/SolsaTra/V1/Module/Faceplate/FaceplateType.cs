namespace SolsaTra.V1.Module.Faceplate{public enum FaceplateType{NormalView=0,DetailedView=1,CompactFaceplate=NormalView,}}
