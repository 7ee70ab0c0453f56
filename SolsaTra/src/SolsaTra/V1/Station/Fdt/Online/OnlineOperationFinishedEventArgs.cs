/*
 * Event data reporting which online operation finished and whether it succeeded; both values are
 * fixed at construction.
 */
using System;

namespace SolsaTra.V1.Station.Fdt.Online
{
    public class OnlineOperationFinishedEventArgs : EventArgs
    {
        private readonly OnlineOperationType _type;
        private readonly bool _successfull;

        public OnlineOperationType Type
        {
            get { return _type; }
        }

        public bool Successfull
        {
            get { return _successfull; }
        }

        public OnlineOperationFinishedEventArgs(OnlineOperationType type, bool successfull)
        {
            _type = type;
            _successfull = successfull;
        }
    }
}
