using System;using System.Windows.Forms;namespace SolsaTra.V1.Module.Head{public interface IDataRecorder{void CloseDataRecorderUI();void ShowDataRecorderUI(Control parent);}}
