/*
 * Converts a stored Realm bundle into a bundle model and checks that the model keeps following
 * updates published through the synchronizer.
 */
using System.Reactive.Concurrency;
using Business.Contract.Model.Bundle;
using Business.Model;
using Business.Model.EntityConverter;
using Business.Model.EntityConverter.Bundle;
using Data.RealmDatabase.Model.Bundle;
using Xunit;

namespace Program.Tests.Business
{
    public class EntityConverterTests
    {
        [Fact]
        public void A_stored_bundle_becomes_a_bundle_that_follows_later_updates()
        {
            // ImmediateScheduler applies updates on the calling thread, so the title can be
            // checked right after EntityUpdated.
            var synchronizer = new EntityUpdatedListenerSynchronizer<IBundle>(new NullLogger(), ImmediateScheduler.Instance);
            var converter = new RealmBundleManagedEntityConverter(synchronizer);

            var unresolved = converter.Convert(new RealmBundle { Id = "b1", Title = "Level 1", Color = "#FF0000" }, ConversionContext.CreateNew());
            // The entity is read only after resolution completes.
            unresolved.ResolveAsync().Wait();
            var bundle = unresolved.Entity;

            // "#FF0000" gives a red channel of 255.
            Assert.Equal(("b1", "Level 1", 255), (bundle.Id, bundle.Title, (int)bundle.Color.R));

            // A second conversion with the same Id, pushed as an update, changes the title on the
            // first bundle.
            synchronizer.EntityUpdated(converter.Convert(new RealmBundle { Id = "b1", Title = "Level 2", Color = "#FF0000" }, ConversionContext.CreateNew()).Entity);
            Assert.Equal("Level 2", bundle.Title);
        }
    }
}
