/*
 * Mutable holder that groups a fast-shut-off value list, a list of output bypass modes and an Sbus
 * address. None of the three is checked or set by default, so the lists start as null.
 */
using System.Collections.Generic;
using SolsaTra.V1.Module.FastShutOff;
using SolsaTra.V1_3_2.Module.FastShutOff;

namespace SolsaTra.PrivateInterfaces.Module.FastShutOff
{
    public sealed class FsoConfig
    {
        private FastShutOffValueList _fsoValues;
        private int _sbusAddress;
        /// <summary>
        /// The setter stores the caller's list reference, so the config and the caller share one
        /// list.
        /// </summary>
        private IList<FsoOutputBypassMode> _outputBypassModes;

        public IList<FsoOutputBypassMode> OutputBypassModes
        {
            get { return _outputBypassModes; }
            set { _outputBypassModes = value; }
        }

        //
        // Properties
        //

        public FastShutOffValueList FsoValues
        {
            get { return _fsoValues; }
            set { _fsoValues = value; }
        }

        public int SbusAddress
        {
            get { return _sbusAddress; }
            set { _sbusAddress = value; }
        }

        public override string ToString()
        {
            // Shows only the address, for example "Module at address 5" when SbusAddress is 5.
            return string.Format("Module at address {0}", SbusAddress);
        }
    }
}
