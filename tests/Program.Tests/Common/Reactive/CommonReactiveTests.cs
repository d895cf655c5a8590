/*
 * Tests the scheduler decorators and two observable extensions. Virtual time comes from a
 * HistoricalScheduler, so no action runs until AdvanceBy moves the clock. The buffered decorator
 * collects actions for a fixed span that opens with the first one. The throttled decorator waits
 * for a quiet span before running its batch. DisposeMany disposes batches when they are replaced,
 * and ChangedFromTo fires on one value-to-value transition only.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Subjects;
using Common.Reactive.Concurrency;
using Common.Reactive.Extensions;
using Xunit;

namespace Program.Tests.Common.Reactive
{
    public class CommonReactiveTests
    {
        [Fact]
        public void BufferedSchedulerRunsTheActionsOfOneSpanTogetherWhenItEndsInTheOrderScheduled()
        {
            var clock = new HistoricalScheduler();
            // The span is one second, and a RecordingLogger serves as the decorator's logger.
            var scheduler = new BufferedSchedulerDecorator(new RecordingLogger(), clock, TimeSpan.FromSeconds(1));
            var ran = new List<int>();

            // The first action, scheduled at virtual time 0, opens a span that ends at 1000 ms.
            var disposed = scheduler.Schedule(() => ran.Add(0));
            scheduler.Schedule(() => ran.Add(1));
            // Disposing the returned handle before the span ends cancels action 0; action 3 is
            // cancelled the same way below.
            disposed.Dispose();
            clock.AdvanceBy(TimeSpan.FromMilliseconds(500));
            scheduler.Schedule(() => ran.Add(2));
            scheduler.Schedule(() => ran.Add(3)).Dispose();
            Assert.Empty(ran);

            // The clock is now at 1100 ms, past the end of the span. The surviving actions 1 and 2
            // run together, in the order they were scheduled.
            clock.AdvanceBy(TimeSpan.FromMilliseconds(600));
            Assert.Equal(new[] { 1, 2 }, ran);

            // The next action opens a new span of its own.
            scheduler.Schedule(() => ran.Add(4));
            // Action 4 was scheduled at 1100 ms, so its span ends at 2100 ms. At 2000 ms it is
            // still pending.
            clock.AdvanceBy(TimeSpan.FromMilliseconds(900));
            Assert.Equal(2, ran.Count);
            // At 2200 ms the second span has ended and action 4 has run.
            clock.AdvanceBy(TimeSpan.FromMilliseconds(200));
            Assert.Equal(4, ran.Last());
        }

        [Fact]
        public void ThrottledSchedulerWaitsForAQuietSpanBeforeRunningTheBatch()
        {
            var clock = new HistoricalScheduler();
            // The clock serves both as the inner scheduler and as the one that times the quiet
            // span, so both follow virtual time.
            var scheduler = new ThrottledSchedulerDecorator(new RecordingLogger(), clock, TimeSpan.FromSeconds(1), clock);
            var ran = new List<int>();

            scheduler.Schedule(() => ran.Add(1));
            clock.AdvanceBy(TimeSpan.FromMilliseconds(800));
            // Action 2 arrives at 800 ms and restarts the quiet second, moving the deadline to
            // 1800 ms.
            scheduler.Schedule(() => ran.Add(2));
            clock.AdvanceBy(TimeSpan.FromMilliseconds(800));
            // At 1600 ms the deadline of 1800 ms has not yet passed.
            Assert.Empty(ran);

            // At 1900 ms the quiet span is over and both actions have run. Their order is not
            // guaranteed, hence the OrderBy.
            clock.AdvanceBy(TimeSpan.FromMilliseconds(300));
            Assert.Equal(new[] { 1, 2 }, ran.OrderBy(i => i));
        }

        [Fact]
        public void DisposeManyDisposesEachBatchWhenTheNextArrivesAndTheLastOnUnsubscribe()
        {
            var batches = new Subject<IEnumerable<BooleanDisposable>>();
            var first = new[] { new BooleanDisposable(), new BooleanDisposable() };
            var second = new[] { new BooleanDisposable() };
            // DisposeMany holds on to the latest batch until something replaces or ends it.
            var subscription = batches.DisposeMany().Subscribe();

            batches.OnNext(first);
            Assert.DoesNotContain(first, d => d.IsDisposed);

            // The arrival of the second batch disposes every item of the first.
            batches.OnNext(second);
            Assert.All(first, d => Assert.True(d.IsDisposed));
            Assert.False(second[0].IsDisposed);

            // Unsubscribing disposes the batch still held.
            subscription.Dispose();
            Assert.True(second[0].IsDisposed);
        }

        [Fact]
        public void ChangedFromToFiresOnlyOnThatTransition()
        {
            var values = new Subject<int>();
            var fired = 0;
            values.ChangedFromTo(0, 2).Subscribe(_ => fired++);

            // The first value has no predecessor, so 2 at the start does not count as a change
            // from the default 0.
            foreach (var value in new[] { 2, 0, 3, 2, 0, 2 })
            {
                // The consecutive pairs are (2,0), (0,3), (3,2), (2,0) and (0,2). Only the last
                // goes from 0 to 2.
                values.OnNext(value);
            }

            Assert.Equal(1, fired);
        }
    }
}
