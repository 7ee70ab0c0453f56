/*
 * Loads and saves additional XT data as one string and signals when that data changes.
 */
using System;

namespace SolsaTra.PrivateInterfaces.Station.Configuration
{
    public interface IAddionalXTDataStore
    {
        string LoadAdditionalXTData();
        void SaveAdditionalXTData(string  additionalXTData);

        event EventHandler DataChanged;
    }
}
