/*
 * Passes the active role and the role lists to the logic editor, and can unprotect all pages.
 */
using System.Collections.Generic;

namespace SolsaTra.V1_6_3.Accessibility
{
    public interface ILogicEditorAccess
    {
        void SetActiveRole(IUserRole role);

        void SetUserRoles(IEnumerable<IUserRole> roles, IEnumerable<IUserRole> rolesThatCanProtectPages);

        void UnprotectAllPages();
    }
}
