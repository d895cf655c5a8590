/*
 * Tests the logger pipeline and its helpers, with RecordingLogger as the sink. A lazily built
 * logger formats each line and hands it to a named composite, which forwards to an async logger
 * that fans out to several sinks, each filtering by its own level. Further tests check that
 * building is deferred until first use, how a composite's level modes differ, and the LazyLog and
 * Time extensions.
 */
using System.Linq;
using System.Threading;
using Common.Contract.Logger;
using Common.Extension;
using Common.Logger;
using Xunit;

namespace Program.Tests.Common.Logger
{
    public class LoggerTests
    {
        [Fact]
        public void ANamedLoggerWritesItsFormattedLinesThroughTheSharedPipeToEachSinkByItsLevel()
        {
            // Wired as the logger module wires it: lazy -> formatted -> named composite -> async -> sinks.
            var everything = new RecordingLogger();
            // This sink drops anything below Error, so of the two lines logged below only the
            // Error one may reach it.
            var errors = new RecordingLogger { LogLevel = LogLevel.Error };
            // The async logger delivers on another thread, which is why the assertions wait
            // instead of reading the sinks at once. The using disposes it when the test ends.
            using var asyncLogger = new AsyncLogger("asyncLogger", new CompositeLogger("compositeLogger").With(everything).With(errors));
            // The factory is given "Orders" and names the inner composite with it, so {l.Name}
            // prints "Orders". The level is upper-cased and padded to five characters: "INFO"
            // becomes "INFO " and the line becomes "INFO  | Orders | saved".
            var logger = new LazyLoggerDecorator("Orders", name => new FormattedLogger(
                new CompositeLogger(name).With(asyncLogger),
                (l, level, log) => $"{level.ToString().ToUpperInvariant(),-5} | {l.Name} | {log}"));

            logger.Info("saved");
            logger.Error("failed");

            // Polls for up to 5000 ms until both sinks hold what they should, since delivery is
            // asynchronous.
            Assert.True(SpinWait.SpinUntil(() => everything.Entries.Count == 2 && errors.Entries.Count == 1, 5000));
            Assert.Equal(new[] { "INFO  | Orders | saved", "ERROR | Orders | failed" }, everything.Entries.Select(e => e.Message));
            Assert.Equal((LogLevel.Error, "ERROR | Orders | failed"), errors.Entries.Single());
        }

        [Fact]
        public void TheLazyLoggerIsBuiltOnFirstUseWithTheLevelSetBefore()
        {
            var built = 0;
            var inner = new RecordingLogger();
            // Counts the factory calls; the test expects exactly one, on first use.
            var logger = new LazyLoggerDecorator("x", _ => { built++; return inner; });

            // Setting the level must not trigger the build; it has to be kept and applied once the
            // inner logger exists.
            logger.LogLevel = LogLevel.Warn;
            Assert.Equal(0, built);

            // The inner RecordingLogger starts at Trace, so only the Warn level set earlier can
            // drop this Info line.
            logger.Info("dropped");
            logger.Warn("kept");

            Assert.Equal(1, built);
            Assert.Equal("kept", inner.Entries.Single().Message);
        }

        [Fact]
        public void AStaticCompositeFiltersFirstAndImposesItsLevelWhileAPassThroughOneLetsEachChildDecide()
        {
            var child = new RecordingLogger();
            // In Static mode the composite filters at its own level and also pushes that level
            // onto its child.
            var composite = new CompositeLogger("c") { LogLevel = LogLevel.Warn, LogLevelMode = CompositeLogLevelMode.Static }.With(child);

            composite.Info("dropped");
            composite.Warn("kept");
            // Shows the imposed level: the child now reports Warn rather than its own Trace.
            Assert.Equal(LogLevel.Warn, child.LogLevel);

            // In PassThrough mode the composite no longer filters. With the composite at Fatal and
            // the child at Trace, the Info line below still arrives.
            composite.LogLevelMode = CompositeLogLevelMode.PassThrough;
            composite.LogLevel = LogLevel.Fatal;
            child.LogLevel = LogLevel.Trace;
            composite.Info("passed");

            Assert.Equal(new[] { "kept", "passed" }, child.Entries.Select(e => e.Message));
        }

        [Fact]
        public void LazyLogBuildsNoMessageBelowTheLevelAndTimeLogsStartAndStop()
        {
            var logger = new RecordingLogger { LogLevel = LogLevel.Info };

            // Debug is below Info, so the message factory must never run; if it did, its exception
            // would fail the test.
            logger.LazyLog(LogLevel.Debug, () => throw new System.InvalidOperationException());
            // Time logs a start entry at once and a stop entry with the elapsed time when it is
            // disposed.
            using (logger.Time("load", LogLevel.Info))
            {
            }

            Assert.Equal("load -> Start", logger.Entries[0].Message);
            // An empty block takes well under a minute, so the elapsed time starts with "00:00:".
            Assert.StartsWith("load -> Stopped: 00:00:", logger.Entries[1].Message);
            Assert.Equal(2, logger.Entries.Count);
        }
    }
}
