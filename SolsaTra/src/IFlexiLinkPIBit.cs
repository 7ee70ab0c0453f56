using SolsaTra.V1.Station.FlexiLink;namespace SolsaTra.V1.PI{public interface IFlexiLinkPIBit:IProcessImageBit{FlexiLinkMode Mode{get;}FlexiLinkLetter Letter{get;}}}
