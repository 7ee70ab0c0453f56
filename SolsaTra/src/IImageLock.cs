using System;using System.Drawing;namespace SolsaTra.V1.Misc{public interface IImageLock:IDisposable{Image Image{get;}void ReleaseLock();}}
