using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Threading;
using Xunit;

namespace BridaTra.Tests
{
    public class AutoClosingMessageBoxTests
    {
        [DllImport("user32.dll")]
        static extern IntPtr FindWindow(string className, string windowName);

        [DllImport("user32.dll")]
        static extern IntPtr SendMessage(IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam);

        [Fact]
        public void ShowClosesTheBoxAfterTheTimeout()
        {
            // The box blocks its thread until closed: show it on an STA thread and wait with a limit.
            var watch = Stopwatch.StartNew();
            Thread thread = Show("Document updated successfully", 1000);
            Assert.True(thread.Join(10000), "the message box did not close by itself");
            Assert.InRange(watch.ElapsedMilliseconds, 900, 10000);
            // A box the user closes early leaves alone the next window of its caption, here a later box.
            thread = Show("Document updated successfully", 1500);
            IntPtr box = IntPtr.Zero;
            Assert.True(SpinWait.SpinUntil(() => (box = FindWindow(null, "Info")) != IntPtr.Zero, 5000));
            SendMessage(box, 0x0010, IntPtr.Zero, IntPtr.Zero);
            Assert.True(thread.Join(1000), "the message box did not close when the user closed it");
            watch.Restart();
            Assert.True(Show("Next document", 3000).Join(10000));
            Assert.InRange(watch.ElapsedMilliseconds, 2900, 10000);
        }

        static Thread Show(string text, int timeout)
        {
            var thread = new Thread(() => AutoClosingMessageBox.Show(text, "Info", timeout));
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
            return thread;
        }
    }
}
