/*
 * Tests how child events from a shared subject are filtered by a parent-child observer and
 * mirrored into observable collections by Bind. Each event pairs a DependencyAction with a Note.
 * Folder exists so that the observer's parent-type predicate can accept one type and reject
 * another.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using EntitySynchronizer.Contract.Observer;
using EntitySynchronizer.Extensions;
using EntitySynchronizer.Observer;
using Xunit;

namespace Program.Tests.EntitySynchronizer
{
    public class ChildrenTests
    {
        /// <summary>
        /// An event with its action and the child entity.
        /// </summary>
        private class Child : IEntityChild<Note>
        {
            public Child(DependencyAction action, Note entity)
            {
                Action = action;
                Entity = entity;
            }

            public DependencyAction Action { get; }

            public Note Entity { get; }
        }

        /// <summary>
        /// The only type the observer below accepts as a parent.
        /// </summary>
        private class Folder : Note
        {
            public Folder(string id) : base(id)
            {
            }
        }

        /// <summary>
        /// The event source shared by the observer and Bind. Each test gets its own instance.
        /// </summary>
        private readonly Subject<IEntityChild<Note>> _children = new Subject<IEntityChild<Note>>();

        [Fact]
        public void ObserverPassesOnlyTheChildrenOfTheParentAndRejectsOtherParentTypes()
        {
            // A note's parent id is its text here.
            var observer = new ParentChildChildrenObserver<Note>(
                type => type == typeof(Folder),
                (child, type) => Task.FromResult(child.Text),
                _children);
            // The observer takes three things: a predicate for allowed parent types, a function
            // giving a child's parent id, and the event source.
            var seen = new ObservableCollection<Note>();
            observer.ObserveChildrenOf(new Folder("f1")).Bind(seen);

            // n1's parent id is f1, matching the folder, so it passes. n2 belongs to f2 and is
            // filtered out. The null event is skipped without an error.
            _children.OnNext(new Child(DependencyAction.Added, new Note("n1", "f1")));
            _children.OnNext(new Child(DependencyAction.Added, new Note("n2", "f2")));
            _children.OnNext(null);

            Assert.Equal(new[] { "n1" }, seen.Select(n => n.Id));
            // A plain Note fails the parent-type predicate, and the observer throws.
            Assert.Throws<Exception>(() => observer.ObserveChildrenOf(new Note("x")));
        }

        [Fact]
        public void BindAddsAndRemovesChildrenByIdKeepingTheOrder()
        {
            var notes = new ObservableCollection<Note>();
            var titles = new ObservableCollection<Note>();
            // The first Bind stores the entities as they are. The second maps each one to a new
            // Note, and applies the key selector to the mapped items, so removing "b" looks for
            // "title-b".
            _children.Bind(notes);
            _children.Bind(titles, n => new Note("title-" + n.Id, n.Text), t => t.Id);

            _children.OnNext(new Child(DependencyAction.Added, new Note("a")));
            _children.OnNext(new Child(DependencyAction.Added, new Note("b")));
            _children.OnNext(new Child(DependencyAction.Added, new Note("c")));
            // Another instance with the same id removes the stored one.
            _children.OnNext(new Child(DependencyAction.Removed, new Note("b")));

            // Removing b from the middle leaves a and c in their original order.
            Assert.Equal(new[] { "a", "c" }, notes.Select(n => n.Id));
            Assert.Equal(new[] { "title-a", "title-c" }, titles.Select(n => n.Id));
        }
    }
}
