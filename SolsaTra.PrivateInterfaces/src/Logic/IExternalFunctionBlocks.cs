/*
 * Declares notifications for a module with function blocks being added or removed.
 */
using SolsaTra.V1_5_0.Module.FunctionBlocks;

namespace SolsaTra.PrivateInterfaces.Logic
{
    public interface IExternalFunctionBlocks
    {
        void OnModuleAdded(IModuleWithFBs moduleWithFBs);

        void OnModuleRemoved(IModuleWithFBs moduleWithFBs);
    }
}
