using System.Threading;
using System.Windows.Forms;

namespace FSStation.Tests
{
    internal static class WinForms
    {
        /// <summary>Makes the test's thread a WinForms UI thread, as the station and the DTMs expect.</summary>
        public static void InstallSyncContext()
        {
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
        }
    }
}
