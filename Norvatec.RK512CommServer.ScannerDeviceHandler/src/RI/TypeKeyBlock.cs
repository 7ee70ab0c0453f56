using System.Collections.Generic;
using Norvatec.CommDtm.RK512CommServer.Interfaces.DeviceScan;

namespace Norvatec.RK512CommServer.ScannerDeviceHandler.RI
{
    /// <summary>
    /// Representing the typ key of a S3T device.
    /// </summary>
    /// <remarks>
    /// For more information see "7.4.28   Device_Base_Data.TEF product version data (SRATEF)".
    /// </remarks>
    public sealed class TypeKeyBlock : RIBlock
    {
        #region constants
        // Design Unit
        private const int ScannerDeviceDesignUnit = 3;

        // Safety Unit
        public const int S3TSensorType = 1;
        public const int S3HSensorType = 2;

        // S3T Unit
        public const int StandardUnit = 0;
        public const int ColdStoreUnit = 1;

        // S3H Unit
        public const int MiniUnit = 2;

        // apply for S3T and S3H
        public const int StandardIOModule = 2;
        public const int AdvancedIOModule = 3;
        public const int ProfessionalIOModule = 4;
        public const int RemoteIOModule = 5;
        public const int ExpertIOModule = 7;

        #endregion constants

        #region private_members

        private RIParameter _designUnit;
        private RIParameter _safetyCategory;
        private RIParameter _unit;
        private RIParameter _sensorTypeLow;
        private RIParameter _sensorTypeHigh;

        private RIParameter _protectionRange;
        private RIParameter _softwareLow;

        private RIParameter _softwareHigh;
        private RIParameter _customerType;
        private RIParameter _ioModule;
        private RIParameter _softwareIOLow;

        private RIParameter _softwareIOHigh;
        private RIParameter _unitType;
        private RIParameter _specialUnit;

        #endregion private_members

        #region constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="TypeKeyBlock"/> class.
        /// </summary>
        /// <param name="blockData">The content of this RI block.</param>
        public TypeKeyBlock(IEnumerable<byte> blockData)
            : base(blockData)
        {
            this.InitRIParameters();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TypeKeyBlock"/> class.
        /// </summary>
        public TypeKeyBlock()
            : base((byte)ScannerDeviceDesignUnit)
        {
            this.InitRIParameters();
        }

        private void InitRIParameters()
        {
            this._designUnit = new RIParameter("DesignUnit", this, 0, 0, 4);
            this._safetyCategory = new RIParameter("SafetyCategory", this, 0, 4, 4);
            this._unit = new RIParameter("Unit", this, 0, 8, 5);
            this._sensorTypeLow = new RIParameter("SensorTypeLow", this, 0, 14, 2);
            this._sensorTypeHigh = new RIParameter("SensorTypeHigh", this, 1, 0, 4);

            this._protectionRange = new RIParameter("ProtectionRange", this, 1, 4, 6);
            this._softwareLow = new RIParameter("SoftwareLow", this, 1, 10, 6);

            this._softwareHigh = new RIParameter("SoftwareHigh", this, 2, 0, 2);
            this._customerType = new RIParameter("CustomerType", this, 2, 2, 6);
            this._ioModule = new RIParameter("IOModule", this, 2, 8, 6);
            this._softwareIOLow = new RIParameter("SoftwareIOLow", this, 2, 14, 2);

            this._softwareIOHigh = new RIParameter("SoftwareIOHigh", this, 3, 0, 4);
            this._unitType = new RIParameter("UnitType", this, 3, 4, 4);
            this._specialUnit = new RIParameter("SpecialUnit", this, 3, 8, 8);
        }

        #endregion constructor

        #region factory_methods

        /// <summary>
        /// Gets the typ key for a S3000 in S3000 profibus standard format.
        /// </summary>
        public static TypeKeyBlock TypeKeyForS3T
        {
            get
            {
                var block = new TypeKeyBlock();
                block.DesignUnit.Value = ScannerDeviceDesignUnit;
                block.SensorTypeLow.Value = S3TSensorType;
                block.IOModule.Value = StandardIOModule;

                return block;
            }
        }

        /// <summary>
        /// Gets the typ key for a S3000 in S3000 profibus professional format.
        /// </summary>
        public static TypeKeyBlock TypeKeyForS3TDeviceProfessional
        {
            get
            {
                var block = new TypeKeyBlock();
                block.DesignUnit.Value = ScannerDeviceDesignUnit;
                block.SensorTypeLow.Value = S3TSensorType;
                block.IOModule.Value = ProfessionalIOModule;

                return block;
            }
        }

        /// <summary>
        /// Gets the typ key for a S3000 in S3000 profibus expert format.
        /// </summary>
        public static TypeKeyBlock TypeKeyForS3TDeviceExpert
        {
            get
            {
                var block = new TypeKeyBlock();
                block.DesignUnit.Value = ScannerDeviceDesignUnit;
                block.SensorTypeLow.Value = S3TSensorType;
                block.IOModule.Value = ExpertIOModule;

                return block;
            }
        }

        /// <summary>
        /// Gets the typ key for a S3000 in S3000 profibus remote format.
        /// </summary>
        public static TypeKeyBlock TypeKeyForS3TDeviceRemote
        {
            get
            {
                var block = new TypeKeyBlock();
                block.DesignUnit.Value = ScannerDeviceDesignUnit;
                block.SensorTypeLow.Value = S3TSensorType;
                block.IOModule.Value = RemoteIOModule;

                return block;
            }
        }

        /// <summary>
        /// Gets the typ key for a S3000 ColdStore in S3000 profibus standard format.
        /// </summary>
        public static TypeKeyBlock TypeKeyForS3TDeviceColdStore
        {
            get
            {
                var block = new TypeKeyBlock();
                block.DesignUnit.Value = ScannerDeviceDesignUnit;
                block.SensorTypeLow.Value = S3TSensorType;
                block.Unit.Value = ColdStoreUnit;

                return block;
            }
        }

        /// <summary>
        /// Gets the typ key for a S300 in S3000 profibus standard format.
        /// </summary>
        /// <remarks>
        /// For now only the standard Funktionsbaustein are supported.
        /// </remarks>
        public static TypeKeyBlock TypeKeyForS3H
        {
            get
            {
                var block = new TypeKeyBlock();
                block.DesignUnit.Value = ScannerDeviceDesignUnit;
                block.SensorTypeLow.Value = S3HSensorType;
                block.Unit.Value = StandardUnit;

                return block;
            }
        }

        /// <summary>
        /// Gets the typ key for a S300 Mini in S3000 profibus standard format.
        /// </summary>
        /// <remarks>
        /// For now only the standard Funktionsbaustein are supported.
        /// </remarks>
        public static TypeKeyBlock TypeKeyForS3HDeviceMini
        {
            get
            {
                var block = new TypeKeyBlock();
                block.DesignUnit.Value = ScannerDeviceDesignUnit;
                block.SensorTypeLow.Value = S3HSensorType;
                block.Unit.Value = (ulong)MiniUnit;

                return block;
            }
        }

        #endregion factory_methods

        #region public_properties

        /// <summary>
        /// Gets the designer unit.
        /// </summary>
        public RIParameter DesignUnit
        {
            get { return this._designUnit; }
        }

        /// <summary>
        /// Gets the safety category.
        /// </summary>
        public RIParameter SafetyCategory
        {
            get { return this._safetyCategory; }
        }

        /// <summary>
        /// Gets the unit - depending on the <see cref="SensorTypeLow"/> value.
        /// </summary>
        public RIParameter Unit
        {
            get { return this._unit; }
        }

        /// <summary>
        /// Gets the sensor type (level 1 encoding).
        /// </summary>
        public RIParameter SensorTypeLow
        {
            get { return this._sensorTypeLow; }
        }

        /// <summary>
        /// Gets the sensor type (level 2 encoding).
        /// </summary>
        public RIParameter SensorTypeHigh
        {
            get { return this._sensorTypeHigh; }
        }

        /// <summary>
        /// Gets the protection range.
        /// </summary>
        public RIParameter ProtectionRange
        {
            get { return this._protectionRange; }
        }

        /// <summary>
        /// Gets the lower bits of the software version.
        /// </summary>
        public RIParameter SoftwareLow
        {
            get { return this._softwareLow; }
        }

        /// <summary>
        /// Gets the high bits of the software version.
        /// </summary>
        public RIParameter SoftwareHigh
        {
            get { return this._softwareHigh; }
        }

        /// <summary>
        /// Gets the type of the customer.
        /// </summary>
        public RIParameter CustomerType
        {
            get { return this._customerType; }
        }

        /// <summary>
        /// Gets the security controller based kind of functionality <see cref="Unit"/>.
        /// </summary>
        public RIParameter IOModule
        {
            get { return this._ioModule; }
        }

        /// <summary>
        /// Gets the lower bits of the software version.
        /// </summary>
        public RIParameter SoftwareIOLow
        {
            get { return this._softwareIOLow; }
        }

        /// <summary>
        /// Gets the high bits of the software version.
        /// </summary>
        public RIParameter SoftwareIOHigh
        {
            get { return this._softwareIOHigh; }
        }

        /// <summary>
        /// Gets the unit type - only in valid in combination with <see cref="IOModule"/> 
        /// <see cref="ExpertIOModule"/>.
        /// </summary>
        public RIParameter UnitType
        {
            get { return this._unitType; }
        }

       
        /// <summary>
        /// Gets the kind of device.
        /// </summary>
        public RIParameter SpecialUnit
        {
            get { return this._specialUnit; }
        }

        /// <summary>
        /// Gets a value indicating whether this is S3T (K459R13) or S300 (K3501) device.
        /// </summary>
        public bool IsScannerDevice
        {
            get
            {
                return this.DesignUnit.Value == ScannerDeviceDesignUnit;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the device is S3T (K459R13).
        /// </summary>
        public bool IsS3TDevice
        {
            get
            {
                return this.IsScannerDevice && this.SensorTypeLow.Value == S3TSensorType;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the device is S300 (K3501).
        /// </summary>
        public bool IsS3HDevice
        {
            get
            {
                return this.IsScannerDevice && this.SensorTypeLow.Value == S3HSensorType;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the device is S300 Mini (K3502).
        /// </summary>
        public bool IsS3HDeviceMini
        {
            get
            {
                return this.IsS3HDevice && this.Unit.Value == MiniUnit;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the device is S3T Expert.
        /// </summary>
        public bool IsS3TDeviceExpert
        {
            get
            {
                return this.IsS3TDevice && this.IOModule.Value == ExpertIOModule;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the device s3T Coldstore.
        /// </summary>
        public bool IsS3TDeviceColdStore
        {
            get
            {
                return this.IsS3TDevice && this.Unit.Value == ColdStoreUnit;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the device is S3T Remote.
        /// </summary>
        public bool IsS3TDeviceRemote
        {
            get
            {
                return this.IsS3TDevice && this.IOModule.Value == RemoteIOModule;
            }
        }

        #endregion public_properties

        #region public_methods
        /// <inheritdoc/>
        public override string ToString()
        {
            return string.Format(
                "SensorType: {0}, Unit: {1}, IoModule: {2}", 
                this._sensorTypeLow, 
                this._unit,
                this._ioModule);
        }

        /// <summary>
        /// Tries to evaluate the system-config kind from the type key information.
        /// </summary>
        /// <param name="parentDevice">The parent <see cref="DeviceInfo"/>.</param>
        /// <returns>The system config caused by the type key.</returns>
        public static ConfigKind? GetConfigFormat(DeviceInfo parentDevice)
        {
            if (parentDevice.DeviceType == "S3000")
            {
                switch (parentDevice.SubDeviceType)
                {
                    case 1:
                        return ConfigKind.Conf16;
                    case 2:
                        return ConfigKind.Conf32;
                }
            }
            else if (parentDevice.DeviceType == "S3000 ColdStore")
            {
                // the S3000 ColdStore has the same SubDeviceTypes as S3000.
                switch (parentDevice.SubDeviceType)
                {
                    case 1:
                        return ConfigKind.Conf16;
                    case 2:
                        return ConfigKind.Conf32;
                }
            }
            else if (parentDevice.DeviceType == "S300")
            {
                switch (parentDevice.SubDeviceType)
                {
                    case 1:
                        {
                            return ConfigKind.Conf16;
                        }

                    case 2:
                        {
                            return ConfigKind.Conf32;
                        }
                }
            }
            else if (parentDevice.DeviceType == "S300 Mini")
            {
                return ConfigKind.Conf32;
            }

            return null;
        }
        #endregion public_methods
    } // TypeKeyBlock
}
