/*
 * Checks that a stored Realm bundle converts into a business bundle that the update synchronizer
 * keeps current, and that presets match in equality and hash sets whatever their created dates.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Concurrency;
using Business.Contract.Model.Bundle;
using Business.Model;
using Business.Model.Entity.Preset;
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
            // The immediate scheduler makes updates apply at once, so the assertion can follow
            // straight after the update.
            var synchronizer = new EntityUpdatedListenerSynchronizer<IBundle>(new NullLogger(), ImmediateScheduler.Instance);
            var converter = new RealmBundleManagedEntityConverter(synchronizer);

            var unresolved = converter.Convert(new RealmBundle { Id = "b1", Title = "Level 1", Color = "#FF0000" }, ConversionContext.CreateNew());
            // The converted entity has to be resolved before `Entity` can be read. "#FF0000" gives
            // a red channel of 255.
            unresolved.ResolveAsync().Wait();
            var bundle = unresolved.Entity;

            Assert.Equal(("b1", "Level 1", 255), (bundle.Id, bundle.Title, (int)bundle.Color.R));

            // A second conversion of the same id, passed to the synchronizer, changes the title of
            // the bundle already handed out.
            synchronizer.EntityUpdated(converter.Convert(new RealmBundle { Id = "b1", Title = "Level 2", Color = "#FF0000" }, ConversionContext.CreateNew()).Entity);
            Assert.Equal("Level 2", bundle.Title);
        }

        [Fact]
        public void Presets_equal_by_id_and_value_are_found_in_a_set_whatever_their_dates()
        {
            var stored = new TextValuePreset("p1") { RawValue = "Concrete", CreatedDate = new DateTimeOffset(2024, 1, 1, 0, 0, 0, TimeSpan.Zero) };
            var received = new TextValuePreset("p1") { RawValue = "Concrete", CreatedDate = new DateTimeOffset(2024, 2, 1, 0, 0, 0, TimeSpan.Zero) };

            Assert.Equal(stored, received);
            // Finding the preset in the set needs equal hash codes too, so `CreatedDate` must be
            // left out of both equality and hash.
            Assert.Contains(received, new HashSet<TextValuePreset> { stored });
        }
    }
}
