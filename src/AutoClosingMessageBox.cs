using System;
using System.Runtime.InteropServices;
using System.Threading;

namespace BridaTra
{
    /// <summary>
    /// Shows a standard message box and closes it after a timeout by posting WM_CLOSE to the window
    /// found by its caption.
    /// </summary>
    public class AutoClosingMessageBox
    {
        private System.Threading.Timer _timeoutTimer;
        private string _caption;
        private bool _closed;
        private const int WM_CLOSE = 0x0010;

        [DllImport("user32.dll", SetLastError = true)]
        private static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern IntPtr SendMessage(IntPtr hWnd, uint Msg, IntPtr wParam, IntPtr lParam);

        private AutoClosingMessageBox(string text, string caption,
             int timeout)
        {
            _caption = caption;
            // One-shot timer: the due time is the timeout in milliseconds and the period is
            // infinite, so the callback fires once on a pool thread, and again after 100 ms each time it
            // does not find the box yet.
            _timeoutTimer = new Timer(OnTimerElapsed,
                 null, timeout, Timeout.Infinite);
            // Blocks until the box is closed by the user or the timer, so Show returns only then.
            System.Windows.Forms.MessageBox.Show(text, caption);
            // Keeps the timer referenced until the box is gone, then stops it, so it cannot close a later
            // window of the same caption.
            lock (_timeoutTimer)
            {
                _closed = true;
                _timeoutTimer.Dispose();
            }
        }

        public static void Show(string text, string caption, int timeout)
        {
            new AutoClosingMessageBox(text, caption, timeout);
        }

        private void OnTimerElapsed(object state)
        {
            lock (_timeoutTimer)
            {
                if (_closed)
                    return;
                // Finds the window by caption only, so while the box shows, another top-level window
                // with the same caption can be closed instead.
                IntPtr mbWnd = FindWindow(null, _caption);
                if (mbWnd != IntPtr.Zero)
                    SendMessage(mbWnd, WM_CLOSE, IntPtr.Zero, IntPtr.Zero);
                else
                    _timeoutTimer.Change(100, Timeout.Infinite);
            }
        }
    }
}
