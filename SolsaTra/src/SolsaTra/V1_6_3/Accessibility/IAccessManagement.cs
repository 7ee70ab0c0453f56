/*
 * Access checks for editing a logic page or changing its protection, each with a flag to try a
 * login, plus a command that shows settings under an owner window.
 */
using SolsaTra.V1.Misc;
using System.Windows.Forms;

namespace SolsaTra.V1_6_3.Accessibility
{
    public interface IAccessManagement
    {
        bool CanEditPage(LogicPageProtection pageProtection, bool tryToLogin);
        bool CanChangePageProtection(LogicPageProtection currentPageProtection, LogicPageProtection newPageProtection, bool tryToLogin);

        ICommand CreateShowSettingsCommand(IWin32Window owner);
    }
}
