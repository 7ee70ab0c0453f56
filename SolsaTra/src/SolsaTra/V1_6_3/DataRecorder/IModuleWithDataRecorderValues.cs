/*
 * Module contract that lists recorder values and signals when they change. UseValue returns the
 * location of a value on a DeviceChannel, and UnuseValue takes the list of values that remain in
 * use. Block configurations are read and written as whole sets.
 */
using System;
using System.Collections.Generic;
using SolsaTra.V1.Misc;
using SolsaTra.V1.Module.Online;
using SolsaTra.V1.RK512;

namespace SolsaTra.V1_6_3.DataRecorder
{
    public interface IModuleWithDataRecorderValues
    {
        IImageAccess Image { get; }
        Localizable<string> Title { get; }
        IEnumerable<IRecorderValue> Values { get; }
        event Action ValuesChanged;
        RecorderValueLocation UseValue(RecorderValueID valueID, DeviceChannel channelID);
        void UnuseValue(RecorderValueID valueID, IList<RecorderValueID> remainingUsedValues);
        /// <summary>
        /// Counts bytes per DeviceChannel, so each channel has its own total.
        /// </summary>
        int GetNumberOfConfiguredBytes(DeviceChannel channelID);
        /// <summary>
        /// The nullable return lets a value have no location, so callers must handle null.
        /// </summary>
        RecorderValueLocation? GetLocation(RecorderValueID valueID);
        IEnumerable<BlockConfiguration> GetDataRecorderBlocks();
        void SetDataRecorderBlocks(IEnumerable<BlockConfiguration> blocks);
    }
}
