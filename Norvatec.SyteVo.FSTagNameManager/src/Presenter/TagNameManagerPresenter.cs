/*
 * Connects the tag name manager UI control to a TnmProvider. AttachTo creates the presenter,
 * registers it with the control and has the work item build it up. InitializeCore then creates the
 * provider, fills it once, sets segment availability and the read-only state, and subscribes to
 * station and process image changes. Process image changes refresh the provider only while
 * keep-updating is on, and turning it back on catches up with a full refresh. The read-only state
 * combines the global UI lock event with the station's CanEditConfiguration flag.
 */
using System;
using SolsaTra.V1.Implementations.Station.Cab;
using SolsaTra.V1.Misc;
using SolsaTra.V1.PI;
using SolsaTra.V1.Station.Cab;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using Norvatec.SyteVo.FSTagNameManager.BL;
using Norvatec.SyteVo.FSTagNameManager.Interfaces;
using Norvatec.SyteVo.FSTagNameManager.UI;

namespace Norvatec.SyteVo.FSTagNameManager.Presenter
{
    [UsedImplicitly]
    public sealed class TagNameManagerPresenter : StationComponent
    {
        private readonly TagNameManagerUI _control;

        private TnmProvider _provider;

        /// <summary>
        /// Set from the GlobalCabEvents.LockUI event; stays false until the first such event
        /// arrives.
        /// </summary>
        private bool _uiLocked;
        /// <summary>
        /// Starts false, so process image changes are ignored until SetKeepUpdatingUI(true) is
        /// called.
        /// </summary>
        private bool _keepUpdating;
        /// <summary>
        /// The segment the UI last asked to show; it is reset to null when that segment becomes
        /// unavailable.
        /// </summary>
        private string _activeSegmentId;

        private TagNameManagerPresenter([NotNull] TagNameManagerUI control)
        {
            _control = control;
            // Gives the control a reference back to this presenter, through which the control
            // calls OnSetActiveSegment.
            _control.SetPresenter(this);
        }

        public static TagNameManagerPresenter AttachTo([NotNull] TagNameManagerUI control,
                                                       [NotNull] WorkItem workItem)
        {
            if (control == null)
            {
                throw new ArgumentNullException("control");
            }

            var presenter = new TagNameManagerPresenter(control);
            // BuildUp lets the work item process the presenter, which includes registering the
            // EventSubscription on LockUIHandler.
            workItem.BuildUp(presenter);
            return presenter;
        }

        public void SetKeepUpdatingUI(bool keepUpdating)
        {
            // Only a change of value has any effect. Turning updating on refreshes the provider,
            // because changes were skipped while it was off, and then shows the active segment
            // again. This relies on InitializeCore having already created _provider.
            if (_keepUpdating != keepUpdating)
            {
                _keepUpdating = keepUpdating;
                if (_keepUpdating)
                {
                    _provider.Update();
                    SetSegmentAvailabilities();
                    ShowSegment(_activeSegmentId);
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing)
                {
                    // It is important to detach the events, otherwise the corresponding
                    // nodes will never disappear from the object tree.
                    ProcessImageEvents.Changed -= ProcessImageEvents_Changed;
                    StationStatus.Changed -= StationStatus_Changed;

                    RemoveCabEventSubscription("GlobalCabEvents.LockUI", "LockUIHandler");
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        protected override void InitializeCore()
        {
            _provider = WI.CreateNew<TnmProvider>();
            _provider.Update();
            SetSegmentAvailabilities();
            SetReadOnly();
            StationStatus.Changed += StationStatus_Changed;
            ProcessImageEvents.Changed += ProcessImageEvents_Changed;
        }

        private void SetSegmentAvailabilities()
        {
            foreach (string segId in TnmSegmentId.All)
            {
                bool available = IsSegmentAvailable(segId);
                _control.SetSegmentAvailable(segId, available);
                // For example, if Gateway2 was active and no bit maps to it after the latest
                // Update, both the control and _activeSegmentId are reset to null.
                if (!available && _activeSegmentId == segId)
                {
                    // Because the segment has been removed from the store, we
                    // can no longer keep it as active (lest the GUI crashes)
                    _activeSegmentId = null;
                    _control.SetActiveSegment(null);
                }
            }
        }
        
        private bool IsSegmentAvailable(string segmentId)
        {
            ITnmSegmentItem si = _provider.GetSegmentItem(segmentId);
            // A segment is available when its item exists after the latest Update and its State is
            // not MustDelete.
            return si != null && si.State != ItemState.MustDelete;
        }

        private void SetReadOnly()
        {
            // The UI is read-only when the lock event is active or when the station does not allow
            // the configuration to be edited.
            _control.SetReadOnly(_uiLocked || !StationStatus.CanEditConfiguration);
        }

        internal void OnSetActiveSegment(string segmentId)
        {
            _activeSegmentId = segmentId;
            _control.SetActiveSegment(segmentId);
            ShowSegment(segmentId);
        }

        private void ShowSegment(string segmentId)
        {
            ITnmSegmentItem segmentItem = _provider.GetSegmentItem(segmentId);
            _control.ShowSegment(segmentItem);
        }

        private void StationStatus_Changed(object sender, NotifyPropertiesChanged e)
        {
            // Only CanEditConfiguration matters here; other station status changes are ignored.
            if (e.IsPropertyChanged("CanEditConfiguration"))
            {
                SetReadOnly();
            }
        }

        private void ProcessImageEvents_Changed(object sender, PIChangedEventArgs e)
        {
            // Unlike SetKeepUpdatingUI, this refresh does not call ShowSegment again.
            if (_keepUpdating)
            {
                _provider.Update();
                SetSegmentAvailabilities();
            }
        }

        [EventSubscription("GlobalCabEvents.LockUI")]
        public void LockUIHandler(object sender, LockUIEventArgs e)
        {
            _uiLocked = e.IsLocked;
            SetReadOnly();
        }

        public override string ToString()
        {
            if (StationStatus.IsFlexiLink)
            {
                return StationStatus.Letter.ToString();
            }
            return "Standalone";
        }
    }
}
