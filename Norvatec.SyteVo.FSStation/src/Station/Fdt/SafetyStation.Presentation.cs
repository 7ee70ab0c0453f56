/*
 * Gives the FDT frame the station's windows, all kept in one StationUI, and gives those windows
 * internal access to the station's device chains, DTM callbacks and module services. Only function
 * 100 has a window: CreatePresentationObject adds a new one to the StationUI, and
 * ReleasePresentationObject takes it back, releasing it before removing it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Norvatec.SyteVo.FSStation.Station.UI;
using SolsaTra.V1.Module.Module;
using SolsaTra.V1.Station.Fdt.UI;
using Window = Norvatec.SyteVo.FSStation.Station.UI.StationWindow;

namespace Norvatec.SyteVo.FSStation.Station.Fdt
{
    /// <summary>The station window of FDT function 100, and what its views read of the station.</summary>
    public sealed partial class SafetyStation : IPresentationObjectAccess
    {
        private readonly StationUI _stationUI = new StationUI();

        public IList<Control> PresentationObjects
        {
            // A new list on each read, so changing that list leaves the StationUI's own window
            // collection as it is.
            get { return _stationUI.Windows.Cast<Control>().ToList(); }
        }

        public Control StationWindow
        {
            get { return _stationUI.ActiveWindow; }
        }

        public Control CreatePresentationObject(int functionId)
        {
            // Any other id, such as identify (200), throws instead of returning a window.
            if (functionId != ConfigurationFunctionId)
            {
                throw new ArgumentOutOfRangeException("functionId", functionId, "The function has no user interface.");
            }
            var window = new Window(this, _stationUI);
            _stationUI.Add(window);
            return window;
        }

        /// <summary>Detaches the window from the station; the caller disposes it.</summary>
        public void ReleasePresentationObject(Control presentationObject)
        {
            // Throws InvalidCastException for a control that isn't a StationWindow.
            var window = (Window)presentationObject;
            window.Release();
            _stationUI.Remove(window);
        }

        internal IDictionary<string, List<SdlDevice>> Chains
        {
            get { return _chains; }
        }

        internal T GetDtmCallback<T>() where T : class
        {
            return GetDtmInterface<T>();
        }

        internal static T GetModuleServiceOf<T>(IModule module) where T : class
        {
            return GetModuleService<T>(module);
        }
    }
}
