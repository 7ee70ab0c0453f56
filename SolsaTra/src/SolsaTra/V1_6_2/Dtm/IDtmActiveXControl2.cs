/*
 * Adds a CommitChanges call to a Dtm ActiveX control.
 */
namespace SolsaTra.V1_6_2.Dtm
{
    public interface IDtmActiveXControl2
    {
        void CommitChanges();
    }
}
