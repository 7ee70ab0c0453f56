using System;namespace SolsaTra.V1.PI{public interface IProcessImageEvents{event EventHandler<PIChangedEventArgs>Changed;void NotifyPIChange(object change);IDisposable BeginChangeTransaction();}}
