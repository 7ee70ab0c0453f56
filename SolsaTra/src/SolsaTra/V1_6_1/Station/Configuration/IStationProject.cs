/*
 * Tracks a dirty flag with reset and update calls, takes project change notifications, opens
 * disposable change transactions, and raises IsDirtyChanged.
 */
using System;

namespace SolsaTra.V1_6_1.Station.Configuration
{
    public interface IStationProject
    {
        bool IsDirty { get; }
        void ResetDirty();
        void UpdateIsDirty();
        void OnProjectRelevantChange(ProjectChange change);
        IDisposable BeginChangeTransaction();
        event Action<bool> IsDirtyChanged;
    }
}
