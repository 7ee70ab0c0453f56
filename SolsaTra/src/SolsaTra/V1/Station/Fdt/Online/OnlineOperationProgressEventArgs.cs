/*
 * Progress event data tagged with the online operation it belongs to; the percentage and user
 * state pass through to ProgressChangedEventArgs.
 */
using System.ComponentModel;

namespace SolsaTra.V1.Station.Fdt.Online
{
    public class OnlineOperationProgressEventArgs : ProgressChangedEventArgs
    {
        private readonly OnlineOperationType _type;

        public OnlineOperationType Type
        {
            get { return _type; }
        }

        public OnlineOperationProgressEventArgs(OnlineOperationType type, int progressPercentage, object userState) : base(progressPercentage, userState)
        {
            _type = type;
        }
    }
}
