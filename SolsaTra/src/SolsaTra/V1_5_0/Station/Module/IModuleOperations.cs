/*
 * Opens a module for editing and passes ShowConfigDialogOptions for its configuration dialog.
 */
#region using

using SolsaTra.V1.Module.ConfigPages;
using SolsaTra.V1.Module.Module;
using SolsaTra.V1.Station.Module;

#endregion

namespace SolsaTra.V1_5_0.Station.Module
{
    public interface IModuleOperations
    {
        void Edit(IModule module, ShowConfigDialogOptions options);
    }
}
