/*
 * Declares a single method that switches read-only mode on or off.
 */
namespace SolsaTra.PrivateInterfaces.Fdt
{
    public interface IStationReadOnlyHandler
    {
        void SetReadOnly(bool isReadOnly);
    }
}
