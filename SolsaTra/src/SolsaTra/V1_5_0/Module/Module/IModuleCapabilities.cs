/*
 * Asks a module whether it supports connecting a given element by double-click.
 */
using SolsaTra.V1.Element;

namespace SolsaTra.V1_5_0.Module.Module
{
    public interface IModuleCapabilities
    {
        bool SupportsConnectByDoubleClick(IElement element);
    }
}
