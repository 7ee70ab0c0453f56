namespace SolsaTra.V1.Misc{public interface IDeepCloneable<T>{T Clone();}}
