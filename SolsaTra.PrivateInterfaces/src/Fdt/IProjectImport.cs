/*
 * Declares loading an instance from string data for a target brandlabel version.
 */
using SolsaTra.V1.Module.Atab;

namespace SolsaTra.PrivateInterfaces.Fdt
{
    public interface IProjectImport
    {
        void LoadInstance(string data, VersionValue targetBrandlabel);
    }
}
