/*
 * Checks that a recording session started on the log recording service keeps only the newest
 * BufferSize messages logged through the buffer logger, and that starting another session stops
 * the first and begins empty.
 */
using System.Linq;
using System.Threading.Tasks;
using Common.Contract.Logger;
using Presentation.Contract.Service.Debug;
using Presentation.Implementation.Common;
using Presentation.Implementation.Presentation.Service.Debug;
using Program.Tests.Common;
using Xunit;

namespace Program.Tests.Presentation.Debug
{
    public class LogRecordingServiceTests
    {
        [Fact]
        public async Task ASessionRecordsUntilTheNextOneStarts()
        {
            var buffer = new BufferLogger("buffer");
            var service = new LogRecordingService(new RecordingLogger(), buffer);
            var configuration = new RecordingConfiguration { LogLevel = LogLevel.Info, BufferSize = 2 };

            var first = await service.StartLogingSessionAsync(configuration);
            buffer.Info("one");
            buffer.Info("two");
            buffer.Info("three");

            Assert.True(first.IsRecording);
            // With BufferSize 2 and three Info logs, one is dropped when three arrives, leaving
            // two and three in order.
            Assert.Equal(new[] { "two", "three" }, first.Logs.Select(l => l.Log));

            var second = await service.StartLogingSessionAsync(configuration);

            Assert.False(first.IsRecording);
            Assert.True(second.IsRecording);
            Assert.Empty(second.Logs);
        }
    }
}
