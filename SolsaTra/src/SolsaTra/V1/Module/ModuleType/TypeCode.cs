/*
 * Describes a module's type code as a bundle of enum and byte fields: platform designation, safety
 * category, module type, input and output counts, version, connectivity, device kind, sample count
 * and module id. All properties are read-write, so instances are mutable yet compared by value:
 * Equals and == compare fields one by one, and GetHashCode XORs the same fields. IsDefined reports
 * whether any field is nonzero, and ToString prints the module type only for a defined code. Clone
 * gives an independent copy, since every field is a value type.
 */
using System;
using SolsaTra.V1.Module.Atab;

namespace SolsaTra.V1.Module.ModuleType
{
    /// <summary>
    /// Serializable, so every private field is part of the serialized form; renaming or removing
    /// fields changes that form.
    /// </summary>
    [Serializable]
    public sealed class TypeCode : ICloneable
    {
        /// <summary>
        /// Internal default values. In this class only designation and safety category receive
        /// explicit initializers below; every other field starts at the zero value of its enum or
        /// byte type.
        /// </summary>
        internal const DesignationOfUnitValue DefaultDesignationOfUnit = DesignationOfUnitValue.FlexiControllerPlatform;
        internal const SafetyCategoryValue DefaultSafetyCategory = SafetyCategoryValue.Sil3;
        internal const ModuleTypeValue DefaultModuleType = ModuleTypeValue.Cpu0;
        internal const NumberInputsValue DefaultNumberInputs = NumberInputsValue.None;
        internal const NumberOutputsValue DefaultNumberOutputs = NumberOutputsValue.None;
        internal const VersionValue DefaultVersion = VersionValue.Norvatec;
        internal const ConnectivityValue DefaultConnectivity = ConnectivityValue.None;
        internal const DeviceKindValue DefaultDeviceKind = DeviceKindValue.StandardUnit;
        internal const byte DefaultNumberSample = 0;
        internal const byte DefaultModuleId = 0;

        private DesignationOfUnitValue _designationOfUnit = DesignationOfUnitValue.FlexiControllerPlatform;
        private ModuleTypeValue _moduleType;
        private NumberInputsValue _numberInputs;
        private NumberOutputsValue _numberOutputs;
        private VersionValue _version;
        private ConnectivityValue _connectivity;
        private DeviceKindValue _deviceKind;
        private SafetyCategoryValue _safetyCategory = SafetyCategoryValue.Sil3;
        private byte _numberSample;
        private byte _moduleId;

        /// <summary>
        /// Flexi Controller or SyteVo Platform
        /// </summary>
        /// <value>FCPlatform or SyteVoPlatform</value>
        public DesignationOfUnitValue DesignationOfUnit { get { return _designationOfUnit; } set { _designationOfUnit = value; } }
        /// <summary>
        /// Safety Class, e.g. SIL, PL, Kat
        /// </summary>
        /// <value>SIL0, SIL1, SIL2, SIL3, PLd, PLe or Kat4</value>
        public SafetyCategoryValue SafetyCategory { get { return _safetyCategory; } set { _safetyCategory = value; } }
        /// <summary>
        /// Defines type of Module
        /// </summary>
        /// <value>CPU, PI, AX, XT or SMU</value>
        public ModuleTypeValue ModuleType { get { return _moduleType; } set { _moduleType = value; } }
        /// <summary>
        /// Number of inputs
        /// </summary>
        /// <value>0, 2, 4, 8 or 16</value>
        public NumberInputsValue NumberInputs { get { return _numberInputs; } set { _numberInputs = value; } }
        /// <summary>
        /// Number of Outputs 
        /// </summary>
        /// <value>0, 1, 2, 3, 4 or 8</value>
        public NumberOutputsValue NumberOutputs { get { return _numberOutputs; } set { _numberOutputs = value; } }
        /// <summary>
        /// Version/Function of Module 
        /// </summary>
        /// <value>Norvatec, Ethernet or Relays</value>
        public VersionValue Version { get { return _version; } set { _version = value; } }
        /// <summary>
        /// Connectivity 
        /// </summary>
        /// <value>Connectivity0, Bifold, V24, DualNetwork, DCvoltage, MLPP, Fence , OszApp, Email, CAN, DP, DN, DI, AS or Modbus</value>
        public ConnectivityValue Connectivity { get { return _connectivity; } set { _connectivity = value; } }
        /// <summary>
        /// Device Kind 
        /// </summary>
        /// <value>StandardUnit, RedundantUnit, Navigator or Handheld</value>
        public DeviceKindValue DeviceKind { get { return _deviceKind; } set { _deviceKind = value; } }
        /// <summary>
        /// Number of Samples 
        /// </summary>
        public byte NumberSample { get { return _numberSample; } set { _numberSample = value; } }
        /// <summary>
        /// Module id
        /// </summary>
        public byte ModuleId { get { return _moduleId; } set { _moduleId = value; } }

        /// <summary>
        /// Determines whether is defined.
        /// </summary>
        /// <returns>
        /// 	<c>true</c> if this instance is defined; otherwise, <c>false</c>.
        /// </returns>
        public bool IsDefined
        {
            get
            {
                // Defined means at least one field has a nonzero underlying value. For example, a
                // code whose fields are all zero except ModuleId = 5 counts as defined; only an
                // all-zero code is undefined.
                return DesignationOfUnit != 0 || 
                    SafetyCategory != 0 || 
                    ModuleType != 0 || 
                    this.NumberInputs != 0 || 
                    NumberOutputs != 0 || 
                    Version != 0 ||
                    Connectivity != 0 || 
                    DeviceKind != 0 ||
                    NumberSample != 0 || 
                    ModuleId != 0;
            }
        }

        /// <summary>
        /// Undefined module typecode
        /// </summary>
        public static TypeCode Undefined
        {
            get
            {
                // A fresh instance is made on each read, so changing it does not affect later
                // reads. Designation is forced to its zero value and safety category is set to
                // Without rather than the Sil3 default.
                return new TypeCode
                {
                    DesignationOfUnit = (DesignationOfUnitValue)0,
                    SafetyCategory = SafetyCategoryValue.Without,
                    ModuleType = ModuleTypeValue.Cpu0,
                    NumberInputs = NumberInputsValue.None,
                    NumberOutputs = NumberOutputsValue.None,
                    Version = VersionValue.Norvatec,
                    Connectivity = ConnectivityValue.None,
                    DeviceKind = DeviceKindValue.StandardUnit,
                    NumberSample = 0,
                    ModuleId = 0
                };
            }
        }

        public override string ToString()
        {
            // Example: an all-zero code prints "Undefined"; otherwise only the ModuleType name is
            // shown, so codes that differ in other fields print alike.
            return IsDefined ? ModuleType.ToString() : "Undefined";
        }

        public override bool Equals(object obj)
        {
            //reference null
            if (object.ReferenceEquals(obj, null))
                return false;

            //reference the same
            if (object.ReferenceEquals(obj, this))
                return true;

            //wrong type class
            TypeCode typeCodeObj = obj as TypeCode;
            if (object.ReferenceEquals(typeCodeObj, null))
                return false;

            // Field-by-field comparison of enum and byte values. GetHashCode combines exactly the
            // fields compared here, so equal codes always hash alike.
            return this.DesignationOfUnit == typeCodeObj.DesignationOfUnit &&
                this.SafetyCategory == typeCodeObj.SafetyCategory &&
                this.ModuleType == typeCodeObj.ModuleType &&
                this.NumberInputs == typeCodeObj.NumberInputs &&
                this.NumberOutputs == typeCodeObj.NumberOutputs &&
                this.Version == typeCodeObj.Version &&
                this.DeviceKind == typeCodeObj.DeviceKind &&
                this.NumberSample == typeCodeObj.NumberSample &&
                ModuleId == typeCodeObj.ModuleId;
        }

        public override int GetHashCode()
        {
            // Plain XOR of the per-field hashes, so equal values cancel: for example NumberSample
            // = 3 and ModuleId = 3 together contribute 0. Collisions therefore occur but do not
            // affect equality results.
            return this.DesignationOfUnit.GetHashCode() ^
                this.SafetyCategory.GetHashCode() ^
                this.ModuleType.GetHashCode() ^
                this.NumberInputs.GetHashCode() ^
                this.NumberOutputs.GetHashCode() ^
                this.Version.GetHashCode() ^
                this.DeviceKind.GetHashCode() ^
                this.NumberSample.GetHashCode() ^
                ModuleId.GetHashCode();
        }

        /// <summary>
        /// Null equals only null. Reference identity is checked first, then a null left side yields
        /// false, and Equals handles a null right side.
        /// </summary>
        public static bool operator ==(TypeCode obj1, TypeCode obj2)
        {
            //both reference the same
            if (System.Object.ReferenceEquals(obj1, obj2) == true)
                return true;

            //one reference null
            if (System.Object.ReferenceEquals(obj1, null) == true)
                return false;

            //determine equality
            return obj1.Equals(obj2);
        }

        public static bool operator !=(TypeCode obj1, TypeCode obj2)
        {
            return !(obj1 == obj2);
        }

        #region Members inherit from ICloneable

        /// <summary>
        /// MemberwiseClone is a full copy here because every field is a value type; callers must
        /// cast the result back to TypeCode.
        /// </summary>
        public object Clone()
        {
            return MemberwiseClone();
        }

        #endregion
    }
}
