/*
 * Holds the data for one GPPro item: its address, name, index, an alarm-status flag, a localized
 * name and references to the module and station that contain it. Every property is a plain get/set
 * over its field, with no checks and no linking between values, so callers keep the address, name
 * and containing references consistent themselves.
 */
namespace SolsaTra.V1_3_2.GPPro
{
    public class GPProItem
    {
        private GPProItemAddress _address;
        private string _internalExternal;
        private string _name;
        private string _index;
        private bool _isAlarmStatusBit;
        private V1.Misc.Localizable<string> _localizedName;
        private V1.Module.Module.IModule _containingModule;
        private V1.Station.Status.IStationStatus _containingStation;

        public GPProItemAddress Address
        {
            get { return _address; }
            set { _address = value; }
        }

        public string InternalExternal
        {
            get { return _internalExternal; }
            set { _internalExternal = value; }
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public string Index
        {
            get { return _index; }
            set { _index = value; }
        }

        public bool IsAlarmStatusBit
        {
            get { return _isAlarmStatusBit; }
            set { _isAlarmStatusBit = value; }
        }

        public V1.Misc.Localizable<string> LocalizedName
        {
            get { return _localizedName; }
            set { _localizedName = value; }
        }

        public V1.Module.Module.IModule ContainingModule
        {
            get { return _containingModule; }
            set { _containingModule = value; }
        }

        public V1.Station.Status.IStationStatus ContainingStation
        {
            get { return _containingStation; }
            set { _containingStation = value; }
        }

        /// <summary>
        /// Formats as address, a colon and the quoted name, for example "M0012.3: 'Pump'". An item
        /// whose Address was never set holds a default struct, which prints "0" because its prefix
        /// is null and its pad length is zero.
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0}: '{1}'", Address.ToString(), Name);
        }
    }
}
