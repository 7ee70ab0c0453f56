/*
 * Declares an enumerable view of modules with its backplanes and head, plus a pair of such views
 * that differ in whether additional XT modules are included.
 */
using System.Collections.Generic;
using SolsaTra.V1.Module.Head;
using SolsaTra.V1.Module.Module;

namespace SolsaTra.PrivateInterfaces.Station.Cml
{
    public interface ICmlView : IEnumerable<IModule>
    {
        IEnumerable<IBackplaneModule> Backplanes { get; }
        IHeadModule Head { get; }
        bool IsHeadSpecified { get; }
    }

    public interface ICmlViews
    {
        ICmlView WithoutAdditionalXTs { get; }
        ICmlView WithAdditionalXTs { get; }
    }
}
