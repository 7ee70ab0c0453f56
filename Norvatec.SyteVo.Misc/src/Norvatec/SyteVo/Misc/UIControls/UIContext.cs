using System;
using System.Threading;
using System.Windows.Forms;

namespace Norvatec.SyteVo.Misc.UIControls
{
    /// <summary>The UI thread's synchronization context, for work that must run on the UI thread.</summary>
    public static class UIContext
    {
        private static SynchronizationContext _context;

        /// <summary>
        /// Makes sure the calling (UI) thread has a WinForms synchronization context and keeps it
        /// for <see cref="Post"/>.
        /// </summary>
        public static void FixMessageLoopProblem()
        {
            if (!(SynchronizationContext.Current is WindowsFormsSynchronizationContext))
            {
                SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            }
            _context = SynchronizationContext.Current;
        }

        /// <summary>Runs the method later on the UI thread; without a UI context it runs at once.</summary>
        public static void Post(MethodInvoker method)
        {
            if (_context == null)
            {
                method();
            }
            else
            {
                _context.Post(delegate { method(); }, null);
            }
        }

        /// <summary>Runs the action on the UI thread and waits for it; at once on the UI thread or without a UI context.</summary>
        public static void Send(Action action)
        {
            if (_context == null || _context == SynchronizationContext.Current)
            {
                action();
            }
            else
            {
                _context.Send(delegate { action(); }, null);
            }
        }

        /// <summary>Runs the action later on the control's thread; at once while the control has no handle.</summary>
        public static void Post(Control control, Action action)
        {
            if (control.IsHandleCreated)
            {
                control.BeginInvoke(action);
            }
            else
            {
                action();
            }
        }
    }
}
