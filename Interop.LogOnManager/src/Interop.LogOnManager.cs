/*
 * Lets .NET code drive a COM log-on control and listen to its events. The control is reached
 * through AF_LogOnClass and the IAF_LogOn and IAF_LogOn2 interfaces, whose extern members have no
 * managed body; the runtime forwards each call to the COM object. Event subscription goes through
 * IAF_LogOnEvents_EventProvider. Each add_ call finds the control's IAF_LogOnEvents connection
 * point if none is held, wraps the handler in a new IAF_LogOnEvents_SinkHelper, and advises that
 * helper. Each remove_ call finds the helper, unadvises it by its cookie, and drops the connection
 * point once no helpers remain. When the control fires an event, it calls the helper's
 * IAF_LogOnEvents method, which invokes the stored delegate.
 */
namespace Interop.LogOnManager {
    using System;
    using System.Runtime.InteropServices;
    
    /// <summary>
    /// Callback object handed to the COM connection point, one instance per subscription. With
    /// ClassInterfaceType.None, COM sees no class interface, only the IAF_LogOnEvents dispatch
    /// interface this class implements. The source calls that interface by DispId, and each call
    /// lands on the matching method below.
    /// </summary>
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public sealed class IAF_LogOnEvents_SinkHelper : Interop.LogOnManager.IAF_LogOnEvents {
        
        /// <summary>
        /// Token that IConnectionPoint.Advise returned for this helper. The remove_ methods pass it
        /// to Unadvise, so it must keep the value set after advising. It is 0 until then.
        /// </summary>
        public int m_dwCookie;
        
        /// <summary>
        /// Each helper has at most one of these delegate fields set, by the add_ method that
        /// created it. The others stay null, so the helper ignores events its subscriber did not
        /// ask for.
        /// </summary>
        public Interop.LogOnManager.IAF_LogOnEvents_OnActivateEventHandler m_OnActivateDelegate;
        
        public Interop.LogOnManager.IAF_LogOnEvents_OnClickEventHandler m_OnClickDelegate;
        
        public Interop.LogOnManager.IAF_LogOnEvents_OnCreateEventHandler m_OnCreateDelegate;
        
        public Interop.LogOnManager.IAF_LogOnEvents_OnDblClickEventHandler m_OnDblClickDelegate;
        
        public Interop.LogOnManager.IAF_LogOnEvents_OnDestroyEventHandler m_OnDestroyDelegate;
        
        public Interop.LogOnManager.IAF_LogOnEvents_OnDeactivateEventHandler m_OnDeactivateDelegate;
        
        /// <summary>
        /// The only handler type here that takes an argument: a short passed by reference, so the
        /// handler can change it.
        /// </summary>
        public Interop.LogOnManager.IAF_LogOnEvents_OnKeyPressEventHandler m_OnKeyPressDelegate;
        
        public Interop.LogOnManager.IAF_LogOnEvents_OnPaintEventHandler m_OnPaintDelegate;
        
        /// <summary>
        /// Runs when the source fires DispId 201. The null check matters for two reasons. A helper
        /// created for another event has no OnActivate delegate. Also, add_OnActivate stores the
        /// delegate only after Advise has returned.
        /// </summary>
        public void OnActivate() {
            if ((this.m_OnActivateDelegate != null)) {
                // Runs on whatever thread the COM source calls back on. Any exception the delegate
                // throws propagates out of this method.
                this.m_OnActivateDelegate();
            }
        }
        
        /// <summary>
        /// Runs for DispId 202. It forwards only when this helper was created by add_OnClick with a
        /// non-null handler.
        /// </summary>
        public void OnClick() {
            if ((this.m_OnClickDelegate != null)) {
                this.m_OnClickDelegate();
            }
        }
        
        /// <summary>
        /// Runs for DispId 203. It does nothing unless this helper belongs to an OnCreate
        /// subscription.
        /// </summary>
        public void OnCreate() {
            if ((this.m_OnCreateDelegate != null)) {
                this.m_OnCreateDelegate();
            }
        }
        
        /// <summary>
        /// Runs for DispId 204 and forwards to the OnDblClick delegate if one is set.
        /// </summary>
        public void OnDblClick() {
            if ((this.m_OnDblClickDelegate != null)) {
                this.m_OnDblClickDelegate();
            }
        }
        
        /// <summary>
        /// Runs for DispId 205 and forwards to the OnDestroy delegate if one is set.
        /// </summary>
        public void OnDestroy() {
            if ((this.m_OnDestroyDelegate != null)) {
                this.m_OnDestroyDelegate();
            }
        }
        
        /// <summary>
        /// Runs for DispId 206 and forwards to the OnDeactivate delegate if one is set.
        /// </summary>
        public void OnDeactivate() {
            if ((this.m_OnDeactivateDelegate != null)) {
                this.m_OnDeactivateDelegate();
            }
        }
        
        /// <summary>
        /// The short arrives by reference from the source; the interface marks it In and Out. It is
        /// passed on by reference to the delegate, so whatever value the handler leaves in a is
        /// what the caller reads back. With no delegate set, a is returned unchanged.
        /// </summary>
        public void OnKeyPress(ref short a) {
            if ((this.m_OnKeyPressDelegate != null)) {
                this.m_OnKeyPressDelegate(ref a);
            }
        }
        
        /// <summary>
        /// Runs for DispId 208 and forwards to the OnPaint delegate if one is set.
        /// </summary>
        public void OnPaint() {
            if ((this.m_OnPaintDelegate != null)) {
                this.m_OnPaintDelegate();
            }
        }
        
        /// <summary>
        /// Internal, so only code in this assembly can create helpers; the add_ methods below do
        /// so. The explicit zero and null assignments match the defaults the runtime already gives
        /// these fields.
        /// </summary>
        internal IAF_LogOnEvents_SinkHelper() {
            this.m_dwCookie = 0;
            this.m_OnActivateDelegate = null;
            this.m_OnClickDelegate = null;
            this.m_OnCreateDelegate = null;
            this.m_OnDblClickDelegate = null;
            this.m_OnDestroyDelegate = null;
            this.m_OnDeactivateDelegate = null;
            this.m_OnKeyPressDelegate = null;
            this.m_OnPaintDelegate = null;
        }
    }
    
    internal sealed partial class IAF_LogOnEvents_EventProvider : Interop.LogOnManager.IAF_LogOnEvents_Event, IDisposable {
        
        /// <summary>
        /// COM object the provider was built on, cast in the constructor. Init asks it for the
        /// event connection point; no shown code changes it afterwards.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;
        
        /// <summary>
        /// Null until the first add_ call runs Init, and set back to null when the last helper is
        /// removed. The add_ methods treat null as the signal to run Init again.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;
        
        /// <summary>
        /// Helpers that are currently advised, in subscription order, each holding one handler and
        /// its cookie. Init creates the list right after setting m_ConnectionPoint, and the last
        /// removal clears both fields. The remove_ methods check this list, not m_ConnectionPoint,
        /// before searching.
        /// </summary>
        private System.Collections.ArrayList m_aEventSinkHelpers;
        
        /// <summary>
        /// Called under the provider's lock by whichever add_ method finds m_ConnectionPoint null.
        /// It looks up the connection point by interface id and starts a new, empty helper list.
        /// </summary>
        private void Init() {
            System.Runtime.InteropServices.ComTypes.IConnectionPoint tmpConnectionPoint = null;
            // Interface id for FindConnectionPoint, built with the Guid(byte[]) constructor. That
            // constructor requires exactly 16 bytes.
            System.Guid tmpIID = new System.Guid(new byte[] {
                        86,
                        224,
                        160,
                        118,
                        82,
                        177,
                        247,
                        73,
                        187,
                        240,
                        30,
                        158,
                        115,
                        25,
                        167,
                        145});
            // FindConnectionPoint on this ComTypes interface reports a failing result as an
            // exception. If it throws, the exception leaves the add_ method through its finally
            // block, m_ConnectionPoint stays null, and the next add_ call tries again.
            this.m_ConnectionPointContainer.FindConnectionPoint(ref tmpIID, out tmpConnectionPoint);
            // Stored before the list is created. A later add_ call that sees a non-null connection
            // point can therefore rely on the list existing.
            this.m_ConnectionPoint = tmpConnectionPoint;
            this.m_aEventSinkHelpers = new System.Collections.ArrayList();
        }
        
        /// <summary>
        /// Subscribes one OnActivate handler. Under the provider's lock it ensures the connection
        /// point exists, creates a helper, advises it to get a cookie, stores the cookie and
        /// handler, and records the helper. Adding the same handler twice creates two helpers and
        /// two advisories, so the handler runs twice per event until it is removed twice.
        /// </summary>
        public void add_OnActivate(Interop.LogOnManager.IAF_LogOnEvents_OnActivateEventHandler handler) {
            // The lock on the provider makes all add_ and remove_ calls on it run one at a time.
            // This keeps Init from running twice and stops the list from changing mid-search. The
            // finally block releases the lock even if Init or Advise throws.
            System.Threading.Monitor.Enter(this);
            try {
                if ((this.m_ConnectionPoint == null)) {
                    this.Init();
                }
                Interop.LogOnManager.IAF_LogOnEvents_SinkHelper sinkHelper = new Interop.LogOnManager.IAF_LogOnEvents_SinkHelper();
                int tmpCookie = 0;
                // If Advise throws, the helper is never stored, so the list and the connection
                // point are left as they were.
                this.m_ConnectionPoint.Advise(sinkHelper, out tmpCookie);
                // The cookie must be kept: it is the only way remove_OnActivate can later tell the
                // connection point which advisory to end.
                sinkHelper.m_dwCookie = tmpCookie;
                // A null handler is accepted. Its helper is advised but forwards nothing, and
                // remove_OnActivate(null) can never match it, because the search skips null
                // delegates.
                sinkHelper.m_OnActivateDelegate = handler;
                this.m_aEventSinkHelpers.Add(sinkHelper);
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Removes the first helper whose OnActivate delegate equals the handler. Delegate equality
        /// compares target and method, so a new delegate made from the same method and object still
        /// matches. A handler that was never added, or an already-empty provider, leaves everything
        /// untouched.
        /// </summary>
        public void remove_OnActivate(Interop.LogOnManager.IAF_LogOnEvents_OnActivateEventHandler handler) {
            System.Threading.Monitor.Enter(this);
            try {
                if ((this.m_aEventSinkHelpers != null)) {
                    // count is read once, before the loop. The loop breaks right after RemoveAt,
                    // so the shrunken list is never indexed past its end.
                    int count = this.m_aEventSinkHelpers.Count;
                    int index = 0;
                    // Skips the do-while on an empty list, since the loop body reads an element
                    // before testing the index.
                    if ((0 < count)) {
                        do  {
                            Interop.LogOnManager.IAF_LogOnEvents_SinkHelper sinkHelper = ((Interop.LogOnManager.IAF_LogOnEvents_SinkHelper)(this.m_aEventSinkHelpers[index]));
                            // Helpers created for other events have a null OnActivate delegate and
                            // are passed over here. That holds even when their handler wraps the
                            // same method.
                            if (((sinkHelper.m_OnActivateDelegate != null) 
                                        && sinkHelper.m_OnActivateDelegate.Equals(handler))) {
                                // Example: with helpers [A, B, C] and the handler matching B,
                                // index 1 is removed and B's cookie is unadvised. count was 3, so
                                // the connection point is kept for A and C.
                                this.m_aEventSinkHelpers.RemoveAt(index);
                                this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                                // count is the size before RemoveAt, so count <= 1 here means the
                                // list has just become empty.
                                if ((count <= 1)) {
                                    // Releases the runtime's reference to the connection point.
                                    // Both fields are then nulled so the next add_ call starts
                                    // over through Init.
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                    this.m_ConnectionPoint = null;
                                    this.m_aEventSinkHelpers = null;
                                }
                                // Only one helper is removed per call. Duplicate subscriptions
                                // need one remove call each, in any order.
                                break;
                            }
                            index = (index + 1);
                        }
                        while ((index < count));
                    }
                }
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Same steps as add_OnActivate, but the handler goes into m_OnClickDelegate, so this
        /// helper answers only DispId 202. All event types share one connection point and one
        /// helper list.
        /// </summary>
        public void add_OnClick(Interop.LogOnManager.IAF_LogOnEvents_OnClickEventHandler handler) {
            System.Threading.Monitor.Enter(this);
            try {
                if ((this.m_ConnectionPoint == null)) {
                    // Runs only if no subscription of any event type is active. An existing
                    // OnActivate or other helper means the connection point is reused.
                    this.Init();
                }
                Interop.LogOnManager.IAF_LogOnEvents_SinkHelper sinkHelper = new Interop.LogOnManager.IAF_LogOnEvents_SinkHelper();
                int tmpCookie = 0;
                this.m_ConnectionPoint.Advise(sinkHelper, out tmpCookie);
                sinkHelper.m_dwCookie = tmpCookie;
                // Set after Advise, so a click fired during advising finds a null delegate and is
                // ignored by this helper.
                sinkHelper.m_OnClickDelegate = handler;
                this.m_aEventSinkHelpers.Add(sinkHelper);
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Matches only on m_OnClickDelegate. Helpers advised for other events stay registered even
        /// if they wrap the same method.
        /// </summary>
        public void remove_OnClick(Interop.LogOnManager.IAF_LogOnEvents_OnClickEventHandler handler) {
            System.Threading.Monitor.Enter(this);
            try {
                if ((this.m_aEventSinkHelpers != null)) {
                    int count = this.m_aEventSinkHelpers.Count;
                    int index = 0;
                    if ((0 < count)) {
                        do  {
                            Interop.LogOnManager.IAF_LogOnEvents_SinkHelper sinkHelper = ((Interop.LogOnManager.IAF_LogOnEvents_SinkHelper)(this.m_aEventSinkHelpers[index]));
                            if (((sinkHelper.m_OnClickDelegate != null) 
                                        && sinkHelper.m_OnClickDelegate.Equals(handler))) {
                                this.m_aEventSinkHelpers.RemoveAt(index);
                                this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                                // Example: with one OnClick helper and one OnPaint helper, count
                                // is 2. Removing the OnClick one keeps the connection point alive
                                // for OnPaint.
                                if ((count <= 1)) {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                    this.m_ConnectionPoint = null;
                                    this.m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                            index = (index + 1);
                        }
                        while ((index < count));
                    }
                }
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Subscribes an OnCreate handler with its own helper and cookie, following the same locked
        /// sequence as the other add_ methods.
        /// </summary>
        public void add_OnCreate(Interop.LogOnManager.IAF_LogOnEvents_OnCreateEventHandler handler) {
            System.Threading.Monitor.Enter(this);
            try {
                if ((this.m_ConnectionPoint == null)) {
                    this.Init();
                }
                Interop.LogOnManager.IAF_LogOnEvents_SinkHelper sinkHelper = new Interop.LogOnManager.IAF_LogOnEvents_SinkHelper();
                int tmpCookie = 0;
                this.m_ConnectionPoint.Advise(sinkHelper, out tmpCookie);
                sinkHelper.m_dwCookie = tmpCookie;
                // Only this helper's OnCreate field is set. Events with other DispIds reach its
                // other methods and do nothing.
                sinkHelper.m_OnCreateDelegate = handler;
                this.m_aEventSinkHelpers.Add(sinkHelper);
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Removes the first OnCreate helper equal to handler. The search runs in subscription
        /// order, so with duplicates the earliest one goes first.
        /// </summary>
        public void remove_OnCreate(Interop.LogOnManager.IAF_LogOnEvents_OnCreateEventHandler handler) {
            System.Threading.Monitor.Enter(this);
            try {
                if ((this.m_aEventSinkHelpers != null)) {
                    int count = this.m_aEventSinkHelpers.Count;
                    int index = 0;
                    if ((0 < count)) {
                        do  {
                            Interop.LogOnManager.IAF_LogOnEvents_SinkHelper sinkHelper = ((Interop.LogOnManager.IAF_LogOnEvents_SinkHelper)(this.m_aEventSinkHelpers[index]));
                            if (((sinkHelper.m_OnCreateDelegate != null) 
                                        && sinkHelper.m_OnCreateDelegate.Equals(handler))) {
                                this.m_aEventSinkHelpers.RemoveAt(index);
                                this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                                // Example: one OnCreate helper and nothing else gives count 1.
                                // After removal the connection point is released and
                                // m_aEventSinkHelpers becomes null.
                                if ((count <= 1)) {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                    this.m_ConnectionPoint = null;
                                    this.m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                            index = (index + 1);
                        }
                        while ((index < count));
                    }
                }
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Subscribes an OnDblClick handler, running Init first if the provider holds no connection
        /// point.
        /// </summary>
        public void add_OnDblClick(Interop.LogOnManager.IAF_LogOnEvents_OnDblClickEventHandler handler) {
            System.Threading.Monitor.Enter(this);
            try {
                if ((this.m_ConnectionPoint == null)) {
                    this.Init();
                }
                Interop.LogOnManager.IAF_LogOnEvents_SinkHelper sinkHelper = new Interop.LogOnManager.IAF_LogOnEvents_SinkHelper();
                int tmpCookie = 0;
                // Each call advises a separate helper, so the source holds one advisory per
                // subscription, not per provider.
                this.m_ConnectionPoint.Advise(sinkHelper, out tmpCookie);
                sinkHelper.m_dwCookie = tmpCookie;
                sinkHelper.m_OnDblClickDelegate = handler;
                this.m_aEventSinkHelpers.Add(sinkHelper);
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Removes one OnDblClick subscription matching handler. No match leaves the list and the
        /// connection point unchanged.
        /// </summary>
        public void remove_OnDblClick(Interop.LogOnManager.IAF_LogOnEvents_OnDblClickEventHandler handler) {
            System.Threading.Monitor.Enter(this);
            try {
                if ((this.m_aEventSinkHelpers != null)) {
                    int count = this.m_aEventSinkHelpers.Count;
                    int index = 0;
                    if ((0 < count)) {
                        do  {
                            Interop.LogOnManager.IAF_LogOnEvents_SinkHelper sinkHelper = ((Interop.LogOnManager.IAF_LogOnEvents_SinkHelper)(this.m_aEventSinkHelpers[index]));
                            if (((sinkHelper.m_OnDblClickDelegate != null) 
                                        && sinkHelper.m_OnDblClickDelegate.Equals(handler))) {
                                this.m_aEventSinkHelpers.RemoveAt(index);
                                this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                                // True only when this was the last helper of any event type, not
                                // just the last OnDblClick one.
                                if ((count <= 1)) {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                    this.m_ConnectionPoint = null;
                                    this.m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                            index = (index + 1);
                        }
                        while ((index < count));
                    }
                }
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Subscribes an OnDestroy handler. Exceptions from Init or Advise reach the caller after
        /// the lock is released.
        /// </summary>
        public void add_OnDestroy(Interop.LogOnManager.IAF_LogOnEvents_OnDestroyEventHandler handler) {
            System.Threading.Monitor.Enter(this);
            try {
                if ((this.m_ConnectionPoint == null)) {
                    this.Init();
                }
                Interop.LogOnManager.IAF_LogOnEvents_SinkHelper sinkHelper = new Interop.LogOnManager.IAF_LogOnEvents_SinkHelper();
                int tmpCookie = 0;
                this.m_ConnectionPoint.Advise(sinkHelper, out tmpCookie);
                sinkHelper.m_dwCookie = tmpCookie;
                sinkHelper.m_OnDestroyDelegate = handler;
                this.m_aEventSinkHelpers.Add(sinkHelper);
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Removes one OnDestroy subscription matching handler. If the list is null because
        /// everything was already removed, the call does nothing.
        /// </summary>
        public void remove_OnDestroy(Interop.LogOnManager.IAF_LogOnEvents_OnDestroyEventHandler handler) {
            System.Threading.Monitor.Enter(this);
            try {
                if ((this.m_aEventSinkHelpers != null)) {
                    int count = this.m_aEventSinkHelpers.Count;
                    int index = 0;
                    if ((0 < count)) {
                        do  {
                            Interop.LogOnManager.IAF_LogOnEvents_SinkHelper sinkHelper = ((Interop.LogOnManager.IAF_LogOnEvents_SinkHelper)(this.m_aEventSinkHelpers[index]));
                            if (((sinkHelper.m_OnDestroyDelegate != null) 
                                        && sinkHelper.m_OnDestroyDelegate.Equals(handler))) {
                                this.m_aEventSinkHelpers.RemoveAt(index);
                                this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                                if ((count <= 1)) {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                    this.m_ConnectionPoint = null;
                                    this.m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                            index = (index + 1);
                        }
                        while ((index < count));
                    }
                }
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Subscribes an OnDeactivate handler through a new helper advised on the shared connection
        /// point.
        /// </summary>
        public void add_OnDeactivate(Interop.LogOnManager.IAF_LogOnEvents_OnDeactivateEventHandler handler) {
            System.Threading.Monitor.Enter(this);
            try {
                if ((this.m_ConnectionPoint == null)) {
                    this.Init();
                }
                Interop.LogOnManager.IAF_LogOnEvents_SinkHelper sinkHelper = new Interop.LogOnManager.IAF_LogOnEvents_SinkHelper();
                int tmpCookie = 0;
                this.m_ConnectionPoint.Advise(sinkHelper, out tmpCookie);
                sinkHelper.m_dwCookie = tmpCookie;
                sinkHelper.m_OnDeactivateDelegate = handler;
                this.m_aEventSinkHelpers.Add(sinkHelper);
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Removes the first OnDeactivate helper equal to handler and unadvises it with the cookie
        /// recorded at add time.
        /// </summary>
        public void remove_OnDeactivate(Interop.LogOnManager.IAF_LogOnEvents_OnDeactivateEventHandler handler) {
            System.Threading.Monitor.Enter(this);
            try {
                if ((this.m_aEventSinkHelpers != null)) {
                    int count = this.m_aEventSinkHelpers.Count;
                    int index = 0;
                    if ((0 < count)) {
                        do  {
                            Interop.LogOnManager.IAF_LogOnEvents_SinkHelper sinkHelper = ((Interop.LogOnManager.IAF_LogOnEvents_SinkHelper)(this.m_aEventSinkHelpers[index]));
                            if (((sinkHelper.m_OnDeactivateDelegate != null) 
                                        && sinkHelper.m_OnDeactivateDelegate.Equals(handler))) {
                                this.m_aEventSinkHelpers.RemoveAt(index);
                                this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                                if ((count <= 1)) {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                    this.m_ConnectionPoint = null;
                                    this.m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                            index = (index + 1);
                        }
                        while ((index < count));
                    }
                }
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Subscribes an OnKeyPress handler. Its helper passes the source's key value by reference,
        /// so the handler can replace it.
        /// </summary>
        public void add_OnKeyPress(Interop.LogOnManager.IAF_LogOnEvents_OnKeyPressEventHandler handler) {
            System.Threading.Monitor.Enter(this);
            try {
                if ((this.m_ConnectionPoint == null)) {
                    this.Init();
                }
                Interop.LogOnManager.IAF_LogOnEvents_SinkHelper sinkHelper = new Interop.LogOnManager.IAF_LogOnEvents_SinkHelper();
                int tmpCookie = 0;
                this.m_ConnectionPoint.Advise(sinkHelper, out tmpCookie);
                sinkHelper.m_dwCookie = tmpCookie;
                // The handler receives the key as ref short. If several OnKeyPress helpers are
                // advised, each receives whatever value the source hands it.
                sinkHelper.m_OnKeyPressDelegate = handler;
                this.m_aEventSinkHelpers.Add(sinkHelper);
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Removes one OnKeyPress subscription matching handler, under the same rules as the other
        /// remove_ methods.
        /// </summary>
        public void remove_OnKeyPress(Interop.LogOnManager.IAF_LogOnEvents_OnKeyPressEventHandler handler) {
            System.Threading.Monitor.Enter(this);
            try {
                if ((this.m_aEventSinkHelpers != null)) {
                    int count = this.m_aEventSinkHelpers.Count;
                    int index = 0;
                    if ((0 < count)) {
                        do  {
                            Interop.LogOnManager.IAF_LogOnEvents_SinkHelper sinkHelper = ((Interop.LogOnManager.IAF_LogOnEvents_SinkHelper)(this.m_aEventSinkHelpers[index]));
                            if (((sinkHelper.m_OnKeyPressDelegate != null) 
                                        && sinkHelper.m_OnKeyPressDelegate.Equals(handler))) {
                                this.m_aEventSinkHelpers.RemoveAt(index);
                                this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                                // The old count of 1 means the list is now empty, so the shared
                                // connection point is released.
                                if ((count <= 1)) {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                    this.m_ConnectionPoint = null;
                                    this.m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                            index = (index + 1);
                        }
                        while ((index < count));
                    }
                }
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Subscribes an OnPaint handler for DispId 208 with its own helper and cookie.
        /// </summary>
        public void add_OnPaint(Interop.LogOnManager.IAF_LogOnEvents_OnPaintEventHandler handler) {
            System.Threading.Monitor.Enter(this);
            try {
                if ((this.m_ConnectionPoint == null)) {
                    this.Init();
                }
                Interop.LogOnManager.IAF_LogOnEvents_SinkHelper sinkHelper = new Interop.LogOnManager.IAF_LogOnEvents_SinkHelper();
                int tmpCookie = 0;
                this.m_ConnectionPoint.Advise(sinkHelper, out tmpCookie);
                sinkHelper.m_dwCookie = tmpCookie;
                sinkHelper.m_OnPaintDelegate = handler;
                this.m_aEventSinkHelpers.Add(sinkHelper);
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Removes one OnPaint subscription. A null handler never matches, because helpers with a
        /// null OnPaint delegate are skipped.
        /// </summary>
        public void remove_OnPaint(Interop.LogOnManager.IAF_LogOnEvents_OnPaintEventHandler handler) {
            System.Threading.Monitor.Enter(this);
            try {
                if ((this.m_aEventSinkHelpers != null)) {
                    int count = this.m_aEventSinkHelpers.Count;
                    int index = 0;
                    if ((0 < count)) {
                        do  {
                            Interop.LogOnManager.IAF_LogOnEvents_SinkHelper sinkHelper = ((Interop.LogOnManager.IAF_LogOnEvents_SinkHelper)(this.m_aEventSinkHelpers[index]));
                            if (((sinkHelper.m_OnPaintDelegate != null) 
                                        && sinkHelper.m_OnPaintDelegate.Equals(handler))) {
                                this.m_aEventSinkHelpers.RemoveAt(index);
                                this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                                // Example: with OnPaint, OnClick and OnKeyPress helpers, count is
                                // 3, so removing the OnPaint one keeps the connection point for
                                // the remaining two.
                                if ((count <= 1)) {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                    this.m_ConnectionPoint = null;
                                    this.m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                            index = (index + 1);
                        }
                        while ((index < count));
                    }
                }
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// For a COM object, the cast queries for IConnectionPointContainer and throws
        /// InvalidCastException if the object lacks it. A null obj passes the cast, but the first
        /// add_ call then fails inside Init.
        /// </summary>
        public IAF_LogOnEvents_EventProvider(object obj) {
            this.m_ConnectionPointContainer = ((System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)(obj));
        }
        
        /// <summary>
        /// DisconnectSinks runs before SuppressFinalize. If it throws, finalization is not
        /// suppressed.
        /// </summary>
        public void Dispose() {
            this.DisconnectSinks();
            System.GC.SuppressFinalize(this);
        }
    }
    
    /// <summary>
    /// COM class with the CLSID in GuidAttribute; FCanCreate marks it as creatable.
    /// ComSourceInterfaces names IAF_LogOnEvents as the interface it raises events through, which
    /// is the interface the event provider connects to. Members are extern and carry no managed
    /// logic.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.ComSourceInterfacesAttribute("Interop.LogOnManager.IAF_LogOnEvents\0\0")]
    [System.Runtime.InteropServices.GuidAttribute("2C95147F-EA72-4ACF-8CD8-2D85C5949E6D")]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FCanCreate | System.Runtime.InteropServices.TypeLibTypeFlags.FControl)]
    public class AF_LogOnClass : Interop.LogOnManager.IAF_LogOn, Interop.LogOnManager.AF_LogOn, Interop.LogOnManager.IAF_LogOnEvents_Event, Interop.LogOnManager.IAF_LogOn2 {
        
        /// <summary>
        /// DispId -512 is the standard OLE stock Font property id, shared by the getter and both
        /// setters. The font crosses as an IFontDisp interface pointer.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(-512)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
        [return: System.Runtime.InteropServices.ComAliasNameAttribute("stdole.IFontDisp")]
        [System.Runtime.CompilerServices.SpecialName()]
        public virtual extern stdole.IFontDisp get_Font();
        
        /// <summary>
        /// Property put with the font passed by value. It uses the same DispId as get_Font, so
        /// dispatch callers see one Font property.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(-512)]
        [System.Runtime.CompilerServices.SpecialName()]
        public virtual extern void let_Font([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)] [System.Runtime.InteropServices.ComAliasNameAttribute("stdole.IFontDisp")] stdole.IFontDisp Value);
        
        /// <summary>
        /// Property put-by-reference variant: the font is passed by ref, while the In attribute
        /// marks it as an input only.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(-512)]
        [System.Runtime.CompilerServices.SpecialName()]
        public virtual extern void set_Font([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)] [System.Runtime.InteropServices.ComAliasNameAttribute("stdole.IFontDisp")] ref stdole.IFontDisp Value);
        
        /// <summary>
        /// InternalCall with no body: the runtime routes the call to the COM object with DispId
        /// 217. Strings are marshaled as BSTRs and the ints pass as they are, in the declared
        /// order.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(217)]
        public virtual extern void Init([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)] Interop.LogOnManager.IDlgContainer aDlgContainer, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string aObsolete, [System.Runtime.InteropServices.InAttribute()] int aBranchId, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string aProjectPath, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string aLangId, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string aHelpFile, [System.Runtime.InteropServices.InAttribute()] int aHelpId);
        
        /// <summary>
        /// Takes no arguments and returns nothing; the call goes straight to the COM object under
        /// DispId 218.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(218)]
        public virtual extern void PrepareRelease();
        
        /// <summary>
        /// The COM result is a BSTR converted to a managed string. The IAF_LogOn2 declaration
        /// carries DispId 220.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public virtual extern string Password();
        
        /// <summary>
        /// Returns a TUsrLevel value from the COM object; the interface declares it with DispId
        /// 201.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern Interop.LogOnManager.TUsrLevel SelectedUserLevel();
        
        /// <summary>
        /// Takes the same arguments as Init minus aObsolete, plus a leading uint aWndHandle. It is
        /// declared on IAF_LogOn2 with DispId 202.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void Init2([System.Runtime.InteropServices.InAttribute()] uint aWndHandle, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)] Interop.LogOnManager.IDlgContainer aDlgContainer, [System.Runtime.InteropServices.InAttribute()] int aBranchId, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string aProjectPath, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string aLangId, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string aHelpFile, [System.Runtime.InteropServices.InAttribute()] int aHelpId);
    }
    
    /// <summary>
    /// Dual interface: callers may use the vtable or IDispatch. For vtable calls, the member
    /// declaration order fixes the slot order, so reordering members here would break calls into
    /// the COM object.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FDual | System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable)]
    [System.Runtime.InteropServices.GuidAttribute("51466E3C-64E9-4EC7-8283-99D2144CB7FE")]
    public interface IAF_LogOn {
        
        /// <summary>
        /// Getter for the stock Font property. The marshaled return is an IFontDisp interface.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(-512)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
        [return: System.Runtime.InteropServices.ComAliasNameAttribute("stdole.IFontDisp")]
        [System.Runtime.CompilerServices.SpecialName()]
        stdole.IFontDisp get_Font();
        
        /// <summary>
        /// Put with the font by value, paired with set_Font under the same DispId -512.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(-512)]
        [System.Runtime.CompilerServices.SpecialName()]
        void let_Font([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)] [System.Runtime.InteropServices.ComAliasNameAttribute("stdole.IFontDisp")] stdole.IFontDisp Value);
        
        /// <summary>
        /// Put-by-reference counterpart of let_Font, taking the font as ref.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(-512)]
        [System.Runtime.CompilerServices.SpecialName()]
        void set_Font([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)] [System.Runtime.InteropServices.ComAliasNameAttribute("stdole.IFontDisp")] ref stdole.IFontDisp Value);
        
        /// <summary>
        /// Seven parameters with BSTR strings, dispatched as DispId 217. Argument order must match
        /// the COM method exactly.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(217)]
        void Init([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)] Interop.LogOnManager.IDlgContainer aDlgContainer, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string aObsolete, [System.Runtime.InteropServices.InAttribute()] int aBranchId, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string aProjectPath, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string aLangId, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string aHelpFile, [System.Runtime.InteropServices.InAttribute()] int aHelpId);
        
        /// <summary>
        /// Parameterless method at DispId 218, the last slot of this interface.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(218)]
        void PrepareRelease();
    }
    
    /// <summary>
    /// Second dual interface, with its own GUID. AF_LogOnClass implements both, and the same
    /// vtable-order rule applies to its three members.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FDual | System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable)]
    [System.Runtime.InteropServices.GuidAttribute("ADC9C14C-172A-43E0-9557-A8065E49D075")]
    public interface IAF_LogOn2 {
        
        /// <summary>
        /// Returns a BSTR converted to a managed string, at DispId 220.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(220)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string Password();
        
        /// <summary>
        /// Returns TUsrLevel, at DispId 201. That number can repeat the event interface's
        /// OnActivate id because dispatch ids are scoped per interface.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(201)]
        Interop.LogOnManager.TUsrLevel SelectedUserLevel();
        
        /// <summary>
        /// Like IAF_LogOn.Init, but with a leading uint aWndHandle and no aObsolete parameter.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(202)]
        void Init2([System.Runtime.InteropServices.InAttribute()] uint aWndHandle, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)] Interop.LogOnManager.IDlgContainer aDlgContainer, [System.Runtime.InteropServices.InAttribute()] int aBranchId, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string aProjectPath, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string aLangId, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string aHelpFile, [System.Runtime.InteropServices.InAttribute()] int aHelpId);
    }
    
    /// <summary>
    /// Dispatch-only event interface: the source calls sinks through IDispatch using DispIds
    /// 201–208. Those ids, not the declaration order, tie each call to an
    /// IAF_LogOnEvents_SinkHelper method.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
    [System.Runtime.InteropServices.GuidAttribute("76A0E056-B152-49F7-BBF0-1E9E7319A791")]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable)]
    public interface IAF_LogOnEvents {
        
        /// <summary>
        /// DispId 201. The sink helper implements it by forwarding to its OnActivate delegate.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
        [System.Runtime.InteropServices.DispIdAttribute(201)]
        void OnActivate();
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
        [System.Runtime.InteropServices.DispIdAttribute(202)]
        void OnClick();
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
        [System.Runtime.InteropServices.DispIdAttribute(203)]
        void OnCreate();
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
        [System.Runtime.InteropServices.DispIdAttribute(204)]
        void OnDblClick();
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
        [System.Runtime.InteropServices.DispIdAttribute(205)]
        void OnDestroy();
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
        [System.Runtime.InteropServices.DispIdAttribute(206)]
        void OnDeactivate();
        
        /// <summary>
        /// Key is marked In and Out, so the value a sink leaves in it goes back to the source
        /// through the by-reference argument.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
        [System.Runtime.InteropServices.DispIdAttribute(207)]
        void OnKeyPress([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OutAttribute()] ref short Key);
        
        /// <summary>
        /// DispId 208, the highest id in this interface.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
        [System.Runtime.InteropServices.DispIdAttribute(208)]
        void OnPaint();
    }
    
    /// <summary>
    /// Delegate types are hidden from COM because they exist only on the managed side. Each one's
    /// signature matches the event method it serves.
    /// </summary>
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void IAF_LogOnEvents_OnActivateEventHandler();
    
    /// <summary>
    /// No arguments, matching IAF_LogOnEvents.OnClick.
    /// </summary>
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void IAF_LogOnEvents_OnClickEventHandler();
    
    /// <summary>
    /// No arguments, matching IAF_LogOnEvents.OnCreate.
    /// </summary>
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void IAF_LogOnEvents_OnCreateEventHandler();
    
    /// <summary>
    /// No arguments, matching IAF_LogOnEvents.OnDblClick.
    /// </summary>
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void IAF_LogOnEvents_OnDblClickEventHandler();
}
