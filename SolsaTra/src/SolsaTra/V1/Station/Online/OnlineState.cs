/*
 * Value object for a station's online state: offline, head online or system online, plus an online
 * edit mode flag. Each transition method returns a modified MemberwiseClone copy, so an existing
 * instance is never changed by them. Equality compares both fields by value, and the == operators
 * go through static object.Equals, which handles null before calling the override.
 */
using System;

namespace SolsaTra.V1.Station.Online
{
    /// <summary>
    /// This class contains information about a SyteVo <b>Station's</b> online-state.
    /// </summary>
    public class OnlineState : ICloneable, IEquatable<OnlineState>
    {
        /// <summary>
        /// The three states are mutually exclusive integers; a new instance has _state 0, which is
        /// OfflineState.
        /// </summary>
        private const int OfflineState = 0;
        private const int HeadOnlineState = 1;
        private const int SystemOnlineState = 2;

        /// <summary>
        /// Gets the offline state.
        /// 
        /// Clients may set this values, e.g. when the online-monitor couldn't read the online-state anymore 
        /// and we therefore need to set the online-state to offline.
        /// </summary>
        public static OnlineState Offline
        {
            // Returns a fresh instance on every call; it is equal, though not identical, to any
            // other offline state with edit mode off.
            get { return new OnlineState(); }
        }

        private int _state;
        private bool _isOnlineEditMode;

        /// <summary>
        /// Gets a flag whether or not station is offline.
        /// </summary>
        public bool IsOffline
        {
            get { return _state == OfflineState; }
        }

        /// <summary>
        /// Gets a flag whether or not station is online either in HeadOnline- or SystemOnline-Mode.
        /// </summary>
        public bool IsHeadOrSystemOnline
        {
            get { return IsHeadOnline || IsSystemOnline; }
        }

        public bool IsSystemOnline
        {
            get { return _state == SystemOnlineState; }
        }

        public bool IsHeadOnline
        {
            get { return _state == HeadOnlineState; }
        }

        public bool IsOnlineEditMode
        {
            // The stored flag is masked while offline, so edit mode always reads false there.
            get { return IsHeadOrSystemOnline && _isOnlineEditMode; }
        }

        public OnlineState EnterOnlineEditMode()
        {
            // Entering edit mode needs an online state, whereas leaving it while offline just
            // returns the same instance.
            if (IsOffline)
                throw new InvalidOperationException("It's not allowed to toggle the online edit mode when the online state is offline.");

            OnlineState result = (OnlineState) Clone();
            result._isOnlineEditMode = true;
            return result;
        }

        public OnlineState LeaveOnlineEditMode()
        {
            if (IsOffline)
                return this;

            OnlineState result = (OnlineState) Clone();
            result._isOnlineEditMode = false;
            return result;
        }

        public OnlineState SetOffline()
        {
            OnlineState result = (OnlineState) Clone();
            result._state = OfflineState;
            // Edit mode is cleared here, while SetHeadOnline and SetSystemOnline keep it; for
            // example, head online in edit mode followed by SetSystemOnline gives system online,
            // still in edit mode.
            result._isOnlineEditMode = false;
            return result;
        }

        public OnlineState SetHeadOnline()
        {
            OnlineState result = (OnlineState) Clone();
            result._state = HeadOnlineState;
            return result;
        }

        public OnlineState SetSystemOnline()
        {
            OnlineState result = (OnlineState) Clone();
            result._state = SystemOnlineState;
            return result;
        }

        #region Implementation of ICloneable

        public object Clone()
        {
            return MemberwiseClone();
        }

        #endregion

        #region Overrides of Object

        public override string ToString()
        {
            // Edit mode is reported only for online states; an offline state prints just Offline.
            string suffix = IsOnlineEditMode ? "edit mode on" : "edit mode off";

            if (IsHeadOnline)
                return string.Format("Head online, {0}", suffix);

            if (IsSystemOnline)
                return string.Format("System online, {0}", suffix);

            return "Offline";
        }

        #endregion

        #region Implementation of IEquatable<OnlineState>

        public bool Equals(OnlineState other)
        {
            if (ReferenceEquals(null, other))
                return false;

            if (ReferenceEquals(this, other))
                return true;

            return other._state == _state && other._isOnlineEditMode.Equals(_isOnlineEditMode);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
                return false;

            if (ReferenceEquals(this, obj))
                return true;

            // An exact type check, so a subclass instance never equals an OnlineState through this
            // overload.
            if (obj.GetType() != typeof (OnlineState))
                return false;

            return Equals((OnlineState) obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Multiplying by 397 separates the state from the flag before XOR; for example,
                // system online in edit mode gives 794 ^ 1 = 795.
                return (_state*397) ^ _isOnlineEditMode.GetHashCode();
            }
        }

        public static bool operator ==(OnlineState left, OnlineState right)
        {
            // Static object.Equals returns true for two nulls, false when only one is null, and
            // otherwise uses the override.
            return Equals(left, right);
        }

        public static bool operator !=(OnlineState left, OnlineState right)
        {
            return !Equals(left, right);
        }

        #endregion
    }
}
