/*
 * Subclasses supply LoadCore and SaveCore. Load runs LoadCore and then raises Loaded, so bound
 * pages refresh only once the values are in place. OnModified raises PropertyChanged for the given
 * property name.
 */
using System;
using System.ComponentModel;
using Norvatec.SyteVo.Misc.Utils;

namespace Norvatec.SyteVo.FSModule.Gateway.Common.ConfigPages
{
    /// <summary>The settings a gateway's configuration page binds to: loaded from and saved to the gateway.</summary>
    public abstract class GWBaseConfig : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public event EventHandler Loaded;

        public void Load()
        {
            LoadCore();
            // Loaded is raised only after LoadCore returns. If LoadCore throws, no Loaded event is
            // raised.
            EventHelper.Fire(Loaded, this, EventArgs.Empty);
        }

        public void Save()
        {
            SaveCore();
        }

        protected abstract void LoadCore();

        protected abstract void SaveCore();

        protected void OnModified(string propertyName)
        {
            // The delegate is copied into a local before the null check, so a handler removed on
            // another thread cannot leave a null to call.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
