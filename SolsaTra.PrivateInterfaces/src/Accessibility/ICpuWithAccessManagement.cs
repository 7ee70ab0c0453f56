/*
 * Declares read-write password properties for an authorized client and a super user.
 */
namespace SolsaTra.PrivateInterfaces.Accessibility
{
    public interface ICpuWithAccessManagement
    {
        string AuthorizedClientPassword { get; set; }

        string SuperUserPassword { get; set; }

    }
}
