using System;
using System.Runtime.InteropServices;
using System.Threading;
using Microsoft.Win32;
using Microsoft.Win32.SafeHandles;

namespace Quabetro.Visualization
{
    /// <summary>
    /// Watches a registry key and its subtree and raises RegChanged after each change, on the
    /// synchronization context of the thread that called Start when there is one.
    /// </summary>
    public class RegistryMonitor
    {
        private readonly RegistryKey _key;
        private SynchronizationContext _context;

        public RegistryMonitor(RegistryKey key)
        {
            _key = key;
        }

        public event EventHandler RegChanged;

        /// <summary>
        /// The process's one monitoring thread; null until a monitor is started.
        /// </summary>
        public static Thread Thread { get; private set; }

        public void Start()
        {
            _context = SynchronizationContext.Current;
            Thread = new Thread(Monitor) { IsBackground = true, Name = "RegistryMonitor" };
            Thread.Start();
        }

        private void Monitor()
        {
            using (AutoResetEvent changed = new AutoResetEvent(false))
            {
                while (true)
                {
                    int result = RegNotifyChangeKeyValue(_key.Handle, true,
                        RegChangeNotifyFilter.Key | RegChangeNotifyFilter.Value, changed.SafeWaitHandle, true);
                    // A failed wait, such as on a deleted key, ends the monitoring.
                    if (result != 0)
                        return;
                    changed.WaitOne();
                    if (_context != null)
                        _context.Post(state => OnRegChanged(), null);
                    else
                        OnRegChanged();
                }
            }
        }

        private void OnRegChanged()
        {
            RegChanged?.Invoke(this, EventArgs.Empty);
        }

        [DllImport("advapi32.dll")]
        private static extern int RegNotifyChangeKeyValue(SafeRegistryHandle hKey, bool bWatchSubtree,
            RegChangeNotifyFilter dwNotifyFilter, SafeWaitHandle hEvent, bool fAsynchronous);
    }
}
