/*
 * Extends IElementOperations2 with three events for a user connecting, disconnecting or moving an
 * element, and each event has its own event args type.
 */
#region using

using System;
using SolsaTra.V1.Element;
using SolsaTra.V1.Station.Element;
using SolsaTra.V1_3_2.Station;

#endregion

namespace SolsaTra.V1_5_0.Station.Element
{
    public interface IElementOperations3 : IElementOperations2
    {
        #region Connect / Disconnect / Move

        event EventHandler<UserConnectsAnElementEventArgs> UserConnectsAnElement;
        event EventHandler<UserDisconnectsAnElementEventArgs> UserDisconnectsAnElement;
        event EventHandler<UserMovesAnElementEventArgs> UserMovesAnElement;

        #endregion
    }
}
