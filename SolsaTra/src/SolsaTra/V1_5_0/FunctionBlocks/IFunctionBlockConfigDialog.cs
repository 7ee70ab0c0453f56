#region using

using System.Windows.Forms;

#endregion

namespace SolsaTra.V1_5_0.FunctionBlocks
{
    public interface IFunctionBlockConfigDialog
    {
        event OnFunctionBlockConfigDialogCloseHandler OnFunctionBlockConfigDialogClose;
        event OnFunctionBlockConfigDialogParameterChangedHandler OnFunctionBlockConfigDialogParameterChanged;

        /// <summary>
        /// creates and return the Dialog Control
        /// </summary>
        /// <returns>Configuration Dialog</returns>
        Control GetControl();

        /// <summary>
        /// Abfrage darüber ob sich das Fenster schließen darf
        /// </summary>
        bool CanClose();

        /// <summary>
        /// teilt dem Dialog mit ob er geschlossen werden soll bzw. wie er geschlossen wird
        /// </summary>
        /// <param name="dialogResult">wie soll der Dialog geschlossen werden</param>
        void ControlIsClosing(DialogResult dialogResult);
    }

    public delegate void OnFunctionBlockConfigDialogCloseHandler(object sender, DialogResult result);

    public delegate void OnFunctionBlockConfigDialogParameterChangedHandler();
}
