/*
 * Represents whether a logic page is protected, and by which user role ID, as an immutable object
 * compared by that ID. The unprotected state is a shared instance holding -1. Any other ID made
 * through ProtectedByUserRole counts as protected, and IsProtectedByUserRole matches a role only
 * when the page is protected.
 */
namespace SolsaTra.V1_6_3.Accessibility
{
    public sealed class LogicPageProtection
    {
        /// <summary>
        /// Sentinel role ID -1 means no protection; IsProtected compares the current ID against it.
        /// </summary>
        private static readonly LogicPageProtection _unprotected = new LogicPageProtection(-1);

        private readonly int _roleId;

        private LogicPageProtection(int roleId)
        {
            this._roleId = roleId;
        }

        public static LogicPageProtection Unprotected
        {
            get
            {
                return _unprotected;
            }
        }

        public static LogicPageProtection ProtectedByUserRole(IUserRole role)
        {
            // Reads role.Id, so a null role throws.
            return ProtectedByUserRole(role.Id);
        }

        public static LogicPageProtection ProtectedByUserRole(int roleId)
        {
            // Always allocates a new object. ProtectedByUserRole(-1) gives an object that equals
            // Unprotected and reports IsProtected false, though it is a different instance.
            return new LogicPageProtection(roleId);
        }

        public bool IsProtected
        {
            // E.g. role ID 5 gives true, and -1 gives false.
            get { return ! _roleId.Equals(_unprotected._roleId); }
        }

        public bool IsProtectedByUserRole(IUserRole role)
        {
            // IsProtected is checked first, so an unprotected page returns false for any role,
            // including a null role, without reading role.Id.
            return IsProtected && role.Id == _roleId;
        }

        #region Equals and GetHashCode implementation

        /// <summary>
        /// Private typed overload; it is reached only after Equals(object) has checked the type, so
        /// other is never null here.
        /// </summary>
        private bool Equals(LogicPageProtection other)
        {
            return _roleId == other._roleId;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }
            if (ReferenceEquals(this, obj))
            {
                return true;
            }
            // The class is sealed, so the is check already rules out subclasses with other
            // equality rules.
            return obj is LogicPageProtection && Equals((LogicPageProtection) obj);
        }

        public override int GetHashCode()
        {
            // The role ID itself is the hash, which stays consistent with equality by that ID.
            return _roleId;
        }

        #endregion

        public override string ToString()
        {
            // The role ID is left out, so two different protected roles print the same text.
            return IsProtected ? "Protected" : "Unprotected";
        }
    }
}
