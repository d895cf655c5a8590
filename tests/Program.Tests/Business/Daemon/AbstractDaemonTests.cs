/*
 * Checks the state rules AbstractDaemon enforces around start, stop and dispose. It uses a daemon
 * whose own steps do nothing and a logger that discards everything.
 */
using System;
using System.Threading.Tasks;
using Business.Contract.Daemon;
using Business.Daemon;
using Common.Contract.Logger;
using Xunit;

namespace Program.Tests.Business.Daemon
{
    public class AbstractDaemonTests
    {
        [Fact]
        public async Task Daemon_goes_from_ready_through_running_and_stopped_to_disposed()
        {
            var daemon = new TestDaemon();
            Assert.Equal(DaemonState.Ready, daemon.CurrentState);

            await daemon.StartAsync();
            Assert.Equal(DaemonState.Running, daemon.CurrentState);
            // Disposing a running daemon is refused; it has to be stopped first.
            Assert.ThrowsAny<Exception>(() => daemon.Dispose());

            await daemon.StopAsync();
            daemon.Dispose();
            Assert.Equal(DaemonState.Disposed, daemon.CurrentState);
            // Once disposed, a daemon cannot be started again.
            await Assert.ThrowsAnyAsync<Exception>(() => daemon.StartAsync());
        }

        [Fact]
        public async Task Stopping_a_daemon_never_started_is_refused()
        {
            // Stop requires an earlier start.
            await Assert.ThrowsAnyAsync<Exception>(() => new TestDaemon().StopAsync());
        }

        /// <summary>
        /// The internal hooks finish at once, so every state change comes from the base class.
        /// </summary>
        private class TestDaemon : AbstractDaemon
        {
            public TestDaemon() : base(new NullLogger()) { }
            protected override Task StartAsyncInternal() => Task.CompletedTask;
            protected override Task StopAsyncInternal() => Task.CompletedTask;
            protected override void DisposeInternal() { }
        }

        /// <summary>
        /// Discards all output; LogLevel only keeps what is set on it.
        /// </summary>
        private class NullLogger : ILogger
        {
            public LogLevel LogLevel { get; set; }
            public string Name => nameof(NullLogger);
            public void Log(LogLevel logLevel, string log) { }
            public void Trace(string log) { }
            public void Debug(string log) { }
            public void Info(string log) { }
            public void Warn(string log) { }
            public void Error(string log) { }
            public void Fatal(string log) { }
            public void Dispose() { }
        }
    }
}
