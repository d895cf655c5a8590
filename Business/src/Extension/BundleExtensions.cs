/*
 * Converts a synced bundle DTO into a new RealmBundle, copying its id, color and title and turning
 * each of its three dates into a DateTimeOffset.
 */
using Common.Extension;
using Data.RealmDatabase.Model.Bundle;
using System;

namespace Business.Extension
{
    internal static class BundleExtensions
    {
        public static RealmBundle ToDB(this CoreWebApi.Sync.SyncBundleDTO bundleDTO)
        {
            // The null check runs before the object initializer reads any property of the DTO.
            bundleDTO.AssertNotNull(nameof(bundleDTO));

            return new RealmBundle()
            {
                Id = bundleDTO.Id,
                Color = bundleDTO.Color,
                SyncedDate = new DateTimeOffset(bundleDTO.SyncedDate),
                ReceivedDate = new DateTimeOffset(bundleDTO.ReceivedDate),
                CreatedDate = new DateTimeOffset(bundleDTO.CreatedDate),
                Title = bundleDTO.Title
            };
        }
    }
}
