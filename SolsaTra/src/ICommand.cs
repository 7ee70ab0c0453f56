using System;namespace SolsaTra.V1.Misc{public interface ICommand:IDisposable{bool CanExecute();void Execute();}}
