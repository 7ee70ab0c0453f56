using System.Collections.Generic;
using SolsaTra.V1.Module.Head;
using SolsaTra.V1.Module.Module;
using SolsaTra.V1.Module.ModuleType;

namespace SolsaTra.PrivateInterfaces.Module
{
    public interface IHeadCmlOperations2 : IHeadCmlOperations
    {
        /// <summary>
        /// A sequence is returned, so a module may map to zero or more byte addresses.
        /// </summary>
        IEnumerable<byte> GetModuleAddresses(IModule module);

        IModule GetModule(byte moduleAddress, bool alsoReturnShadowModule);

        bool CanInsertModule(int insertPos, IModuleType moduleType, InsertModuleRestrictions restrictions);

        void InsertModule(int insertPos, IBackplaneModule module, InsertModuleRestrictions restrictions);
    }

    /// <summary>
    /// Immutable pair of insertion flags with value equality, passed to CanInsertModule and
    /// InsertModule. default(InsertModuleRestrictions) has both flags false.
    /// </summary>
    public struct InsertModuleRestrictions
    {
        /// <summary>
        /// Calling this() zero-initializes the struct, so the auto-property setters may be called
        /// inside the constructor.
        /// </summary>
        public InsertModuleRestrictions(bool allowAdditionalXTModules, bool allowUnlimitedRelays) : this()
        {
            AllowUnlimitedRelays = allowUnlimitedRelays;
            AllowAdditionalXTModules = allowAdditionalXTModules;
        }

        public bool AllowAdditionalXTModules { get; private set; }
        public bool AllowUnlimitedRelays { get; private set; }

        public InsertModuleRestrictions SetAllowedAdditionalXTModules(
            bool allowed)
        {
            // From (false, true), calling SetAllowedAdditionalXTModules(true) returns a new (true,
            // true) and leaves the original unchanged, so callers must keep the returned value.
            return new InsertModuleRestrictions(allowed, this.AllowUnlimitedRelays);
        }

        #region Equals and GetHashCode implementation

        public bool Equals(InsertModuleRestrictions other)
        {
            return AllowAdditionalXTModules.Equals(other.AllowAdditionalXTModules) && AllowUnlimitedRelays.Equals(other.AllowUnlimitedRelays);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            // The is test already fails for null, so the check above only returns early.
            return obj is InsertModuleRestrictions && Equals((InsertModuleRestrictions)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Multiplying the first flag's hash by 397 keeps the cases apart: (true, false)
                // hashes to 397 and (false, true) hashes to 1.
                return (AllowAdditionalXTModules.GetHashCode() * 397) ^ AllowUnlimitedRelays.GetHashCode();
            }
        }

        public static bool operator ==(InsertModuleRestrictions left, InsertModuleRestrictions right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(InsertModuleRestrictions left, InsertModuleRestrictions right)
        {
            return !left.Equals(right);
        }

        #endregion

        public override string ToString()
        {
            return string.Format("AllowAdditionalXTModules: {0}, AllowUnlimitedRelays: {1}", AllowAdditionalXTModules, AllowUnlimitedRelays);
        }
    }
}
