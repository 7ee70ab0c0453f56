// Stand-in for the UltraToolTipInfo class of the Infragistics WinForms controls, which cannot be
// had here. The tree only names it as a return type (SolsaTra.PrivateInterfaces IInternalFlexiLoopCpu).
namespace Infragistics.Win.UltraWinToolTip
{
    /// <summary>The text of a tool tip and its title.</summary>
    public class UltraToolTipInfo
    {
        public string ToolTipText { get; set; }

        public string ToolTipTitle { get; set; }
    }
}
