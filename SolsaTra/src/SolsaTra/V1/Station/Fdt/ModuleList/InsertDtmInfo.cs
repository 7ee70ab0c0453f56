/*
 * Immutable value naming an insert position by DtmAddress, together with a name and optional XML
 * parameters. Equality compares all three fields, and the operators and both Equals overloads
 * route to the typed Equals.
 */
using System;

namespace SolsaTra.V1.Station.Fdt.ModuleList
{
    public struct InsertDtmInfo : IEquatable<InsertDtmInfo>
    {
        private readonly DtmAddress _insertAddress;
        private readonly string _fdtName;
        private readonly string _xmlParameters;

        public DtmAddress InsertAddress
        {
            get { return _insertAddress; }
        }

        public string FdtName
        {
            get { return _fdtName; }
        }

        public string XmlParameters
        {
            get { return _xmlParameters; }
        }

        /// <summary>
        /// The two-argument form leaves XmlParameters null.
        /// </summary>
        public InsertDtmInfo(DtmAddress insertAddress, string fdtName) : this(insertAddress, fdtName, (string) null)
        {
            
        }

        public InsertDtmInfo(DtmAddress insertAddress, string fdtName, string xmlParameters)
        {
            _insertAddress = insertAddress;
            _fdtName = fdtName;
            _xmlParameters = xmlParameters;
        }

        #region Equality

        #region Overrides of Object

        public override bool Equals(object obj)
        {
            return (obj is InsertDtmInfo) && Equals((InsertDtmInfo) obj);
        }

        public override int GetHashCode()
        {
            int hashCodeAddress = InsertAddress.GetHashCode();
            // Null strings hash as 0 instead of throwing.
            int hashCodeFdtName = FdtName == null ? 0 : FdtName.GetHashCode();
            int hashCodeXmlParameters = XmlParameters == null ? 0 : XmlParameters.GetHashCode();

            // XOR combines the parts, so equal values always give equal hashes; swapping the
            // FdtName and XmlParameters values also gives the same hash.
            return hashCodeAddress ^ hashCodeFdtName ^ hashCodeXmlParameters;
        }

        #endregion

        public static bool operator ==(InsertDtmInfo obj1, InsertDtmInfo obj2)
        {
            return obj1.Equals(obj2);
        }

        public static bool operator !=(InsertDtmInfo obj1, InsertDtmInfo obj2)
        {
            return !(obj1 == obj2);
        }

        #endregion

        #region Implementation of IEquatable<InsertDtmInfo>

        public bool Equals(InsertDtmInfo other)
        {
            // Strings are compared by value with ==, so two nulls match and null differs from an
            // empty string; InsertAddress uses whatever == DtmAddress defines.
            return InsertAddress == other.InsertAddress && FdtName == other.FdtName && XmlParameters == other.XmlParameters;
        }

        #endregion
    }
}
