/*
 * A user role with a numeric Id and a title.
 */
namespace SolsaTra.V1_6_3.Accessibility
{
    public interface IUserRole
    {
        int Id { get; }
        string Title { get; }
    }
}
