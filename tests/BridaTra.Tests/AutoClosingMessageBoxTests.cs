using System.Diagnostics;
using System.Threading;
using Xunit;

namespace BridaTra.Tests
{
    public class AutoClosingMessageBoxTests
    {
        [Fact]
        public void ShowClosesTheBoxAfterTheTimeout()
        {
            // The box blocks its thread until closed: show it on an STA thread and wait with a limit.
            var watch = Stopwatch.StartNew();
            var thread = new Thread(() => AutoClosingMessageBox.Show("Document updated successfully", "Info", 1000));
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
            Assert.True(thread.Join(10000), "the message box did not close by itself");
            Assert.InRange(watch.ElapsedMilliseconds, 900, 10000);
        }
    }
}
