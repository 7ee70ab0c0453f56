using System;

namespace SolsaTra.V1.Station.Online
{
    /// <summary>
    /// Tells subscribers when an online operation is intercepted.
    /// </summary>
    public interface IOnlineOperationInterceptor
    {
        /// <summary>
        /// Used to notify that an interception is starting, active or ending.
        /// </summary>
        event EventHandler<OnlineOperationInterceptorEventArgs> OnlineOperationInterception;
        /// <summary>
        /// Raises OnlineOperationInterception with the given arguments.
        /// </summary>
        void RaiseOnlineOperationInterception(OnlineOperationInterceptorEventArgs args);
    }
}
