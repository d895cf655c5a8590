/*
 * Checks the three observable entity listeners: each created, updated or deleted entity goes out
 * on its listener's observable, to every subscriber present at that moment, in the order raised.
 */
using System;
using System.Collections.Generic;
using EntitySynchronizer.Listener;
using Xunit;

namespace Program.Tests.EntitySynchronizer
{
    public class ListenerTests
    {
        [Fact]
        public void ListenersPushEachEventToTheCurrentSubscribersOnly()
        {
            var created = new ObservableEntityCreatedListener<Note>();
            var updated = new ObservableEntityUpdatedListener<Note>();
            var deleted = new ObservableEntityDeletedListener<Note>();
            var early = new List<string>();
            var late = new List<string>();
            created.CreatedEntities.Subscribe(n => early.Add("created " + n.Id));
            updated.UpdatedEntities.Subscribe(n => early.Add("updated " + n.Id));
            deleted.DeletedEntities.Subscribe(n => early.Add("deleted " + n.Id));

            created.EntityCreated(new Note("a"));
            updated.EntityUpdated(new Note("a"));
            // Subscribes between the update and the delete, and only to creations, so of the four
            // events it must see just the creation of b; the creation of a came before it.
            created.CreatedEntities.Subscribe(n => late.Add("created " + n.Id));
            deleted.EntityDeleted(new Note("a"));
            created.EntityCreated(new Note("b"));

            Assert.Equal(new[] { "created a", "updated a", "deleted a", "created b" }, early);
            Assert.Equal(new[] { "created b" }, late);
        }
    }
}
