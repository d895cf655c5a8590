/*
 * Drives an ObservableEntitySynchronizer from a subject of notes, each wrapped with its id and a
 * lazy that yields the pushed note itself, on the immediate scheduler so a change reaches every
 * registered entity before OnNext returns. The tests check three things: only entities with the
 * changed id take the change, in order; the very note behind a change is not updated from itself;
 * and disposing either the registration or the entity ends its updates.
 */
using System;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using EntitySynchronizer.Extensions;
using EntitySynchronizer.Synchronizer;
using Xunit;

namespace Program.Tests.EntitySynchronizer
{
    public class SynchronizerTests
    {
        private readonly Subject<Note> _changes = new Subject<Note>();
        private readonly ObservableEntitySynchronizer<Note> _synchronizer;

        public SynchronizerTests()
        {
            // The lazy yields the pushed instance itself, so the second test can push a registered
            // note and expect it to be skipped.
            _synchronizer = new ObservableEntitySynchronizer<Note>(
                _changes.Select(n => new EntityWrapper<Note>(n.Id, new Lazy<Note>(() => n))), ImmediateScheduler.Instance);
        }

        [Fact]
        public void RegisteredEntitiesTakeTheChangesOfTheirIdInOrder()
        {
            var first = new Note("a", "old");
            var second = new Note("a", "old");
            var other = new Note("b", "old");
            _synchronizer.KeepSynchronized(first);
            _synchronizer.KeepSynchronized(second);
            _synchronizer.KeepSynchronized(other);

            _changes.OnNext(new Note("a", "v1"));
            _changes.OnNext(new Note("a", "v2"));

            Assert.Equal("v2", first.Text);
            Assert.Equal("v2", second.Text);
            Assert.Equal("old", other.Text);
        }

        [Fact]
        public void TheEntityThatProducedAChangeIsNotUpdatedFromItself()
        {
            var source = new Note("a", "mine");
            var copy = new Note("a", "old");
            _synchronizer.KeepSynchronized(source);
            _synchronizer.KeepSynchronized(copy);

            _changes.OnNext(source);

            Assert.Equal(0, source.Updates);
            Assert.Equal(1, copy.Updates);
            Assert.Equal("mine", copy.Text);
        }

        [Fact]
        public void DisposingTheRegistrationOrTheEntityStopsTheUpdates()
        {
            var unregistered = new Note("a", "old");
            var disposed = new Note("a", "old");
            var kept = new Note("a", "old");
            var registration = _synchronizer.KeepSynchronized(unregistered);
            // Registered through the extension instead of KeepSynchronized; the test expects
            // disposing the note itself, with no registration kept, to end its updates.
            disposed.SynchronizeThrough(_synchronizer);
            kept.SynchronizeThrough(_synchronizer);

            registration.Dispose();
            // A second Dispose must neither throw nor end the other registrations of id a.
            registration.Dispose();
            disposed.Dispose();
            _changes.OnNext(new Note("a", "new"));

            Assert.Equal("old", unregistered.Text);
            Assert.Equal("old", disposed.Text);
            Assert.Equal("new", kept.Text);
        }
    }
}
